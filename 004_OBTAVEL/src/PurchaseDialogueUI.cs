/*
 * Shows a purchase panel for one product unless billing reports that product as already bought,
 * and plays a phrase clip from the data manager while the panel opens. Static callbacks tell other
 * scripts when the dialog closes or a purchase starts. Purchase subscribes to billing success, and
 * a success for this product closes the dialog and drops that subscription.
 */
using OBTAVEL;
using OBTAVEL.IAP;
using OBTAVEL.Audio;
using OBTAVEL.ADS;
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL.PurchaseDialogue;

using UnityEngine.SceneManagement;

public delegate void CallbackPurchase();
[RequireComponent(typeof(AudioSource))]
public class PurchaseDialogueUIEx : DialoguePanel
{   
    public static CallbackPurchase dialogClosed;
    public static CallbackPurchase purchase;

    private AudioSource src;

    public DataManager data_manager;

    public Products product = Products.SKU_ADMOB;

    private void Awake()
    {
        src = GetComponent<AudioSource>();
        // With looping and play-on-awake off, the source sounds only when PlayPhrase starts it.
        src.loop = false;
        src.playOnAwake = false;
        
    }

    public void OpenDialogue()
    {
        if (!BillingManager.IsProductPurchased(product))
        {
            ShowPannel(true);
        }
    }

    public void CloseDialogue()
    {
        if (dialogClosed != null)
            dialogClosed();

        // Unsubscribing here means later successes no longer reach this dialog.
        BillingManagerBase.OnPurchaseSucceded -= OnPurchaseSucceded;
    }

    public void Purchase()
    {
        if (purchase != null)
            purchase();

        PlayPhrase(false);
        BillingManagerBase.OnPurchaseSucceded += OnPurchaseSucceded;
        BillingManager.Purchase(product);
    }

    private void OnPurchaseSucceded(ProductProperties prop)
    {
        // Successes for other products are ignored, and the product id is compared with the enum
        // name as a string.
        if (prop.product == product.ToString())
            CloseDialogue();
    }

    protected override void OnBlockerClick()
    {
        if (dialogClosed != null)
            dialogClosed();
    }

    protected override void ShowPannel(bool param, bool use_tween = true)
    {
        base.ShowPannel(param,use_tween);
        PlayPhrase(param);
    }

    protected override void ActivatePanelObjects(bool param)
    {
        pannel.gameObject.SetActive(param);
    }

    private void PlayPhrase(bool play)
    {
        if(play)
        {
            Debug.Log("Play phrase " + data_manager);
            if (data_manager != null)
            {
                AudioClip clip = data_manager.GetPhrase();
                // Without a data manager or a clip nothing plays; volume and mute are read from
                // the settings on each play.
                if(clip!=null)
                {
                    src.clip = clip;
                    
                    src.volume = GameSettings.GetSoundsVol();
                    src.mute = !GameSettings.IsSoundsEnabled();
                    Debug.Log("Play phrase " + clip.name);
                    src.Play();
                }
            }
        }
        else
        {
            src.Stop();
        }
    }
}
