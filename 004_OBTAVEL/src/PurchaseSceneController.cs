/*
 * Opens the purchase dialog on start and, through the dialog's static callbacks, switches to the
 * MapSkip scene when the dialog closes or a purchase starts, adding 5 to the game controller's
 * countToCompare each time.
 */
using OBTAVEL;
using OBTAVEL.IAP;
using UnityEngine;

public class PurchaseSceneController : MonoBehaviour
{
    [SerializeField] private PurchaseDialogueUIEx dialog;

    // Start is called before the first frame update
    void Start()
    {
        dialog.OpenDialogue();
    }

    private void OnEnable()
    {
        PurchaseDialogueUIEx.dialogClosed += OnDialogClosed;
        PurchaseDialogueUIEx.purchase += OnPurchase;
    }

    private void OnDisable()
    {
        // Removing the handlers from the static delegates keeps a disabled controller from being
        // called.
        PurchaseDialogueUIEx.dialogClosed -= OnDialogClosed;
        PurchaseDialogueUIEx.purchase -= OnPurchase;
    }

    void OnDialogClosed()
    {
        GoToNextScene();
    }

    void OnPurchase()
    {
        GoToNextScene();
    }

    void GoToNextScene()
    {
        GameController.Instance.countToCompare += 5;
        SceneLoader.SwitchToScene(Scenes.MapSkip);
    }


}
