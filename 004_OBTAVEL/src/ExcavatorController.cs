/*
 * Runs one excavator through a take-then-drop cycle and announces each phase through static events
 * that the level controllers listen to. Take starts only while CanTake is true and then clears it;
 * takeEnd fires 1.7 s later. DropStart, DustActivate and Drop are public steps of the drop. Drop
 * raises drop with the ground spawn point, then 1.6 s later restores CanTake and raises dropEnd. A
 * heap on the road kills that delayed restore, and only a finished bulldozer move sets CanTake
 * again.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class ExcavatorController : MonoBehaviour
{
    private Animator animation;
    private MeshRenderer mesh;
    public GameObject groundSmoke;

    /// <summary>
    /// Passes the ground spawn point; subscribers instantiate the falling ground there.
    /// </summary>
    public static event Excavators.CallbackParam drop;
    public static event Excavators.Callback takeStart;
    public static event Excavators.Callback takeEnd;
    public static event Excavators.Callback dropEnd;
    public static event Excavators.Callback dropStart;

    public bool CanTake { get; set; }

    public GameObject smoke;
    public GameObject dust;

    public Transform posGenerateGround;

    void Start()
    {
        CanTake = true;
        
        animation = gameObject.GetComponent<Animator>();
        mesh = gameObject.GetComponent<MeshRenderer>();
    }

    private void OnEnable()
    {
        LevelExcavatorsControllerPartTwo.heapInRoad += On_LevelExcavatorsControllerPartTwo_heapInRoad;
        LevelExcavatorsControllerPartTwo.buldoserMoved += On_LevelExcavatorsControllerPartTwo_buldoserMoved;
    }
    private void OnDisable()
    {
        LevelExcavatorsControllerPartTwo.heapInRoad -= On_LevelExcavatorsControllerPartTwo_heapInRoad;
        LevelExcavatorsControllerPartTwo.buldoserMoved -= On_LevelExcavatorsControllerPartTwo_buldoserMoved;
    }

    private void On_LevelExcavatorsControllerPartTwo_buldoserMoved()
    {
      CanTake = true;
    }

    private void On_LevelExcavatorsControllerPartTwo_heapInRoad()
    {
        KillTween();
    }

    public void Take()
    {
        if (CanTake)
        {
            if (takeStart != null)
                takeStart.Invoke();
            // Sorting order is 0 while lifting and 3 after the drop, which changes what the arm
            // draws over.
            mesh.sortingOrder = 0;
            CanTake = false;
            animation.SetTrigger("Take");
            DOVirtual.DelayedCall(1.7f,()=>
            {
                if (takeEnd != null)
                    takeEnd.Invoke();
            });
        }
    }

    public void DropStart()
    {
        if (dropStart != null)
            dropStart.Invoke();
        animation.SetTrigger("Drop");
    }

    public void DustActivate()
    {
        AudioController.PlaySound("Soberaet zemly", StreamGroup.FX, 1, false);
        smoke.SetActive(true);
        dust.transform.DOScale(4, 1);
    }

    public void Drop()
    {
        groundSmoke.SetActive(true);
        dust.transform.DOScale(0, 1);
        mesh.sortingOrder = 3;

        if (drop != null)
           drop(posGenerateGround);
        // Tagged with id 5 so KillTween can cancel it; DOTween ids are global, so killing id 5
        // cancels this call on every excavator at once.
        DOVirtual.DelayedCall(1.6f, () =>{
            CanTake = true;
            if (dropEnd != null)
                dropEnd();
        }).SetId(5);
    }

    void KillTween()
    {
        DOTween.Kill(5);
    }
}
