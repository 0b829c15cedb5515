/*
 * Lets a branch react to taps only between the garbage truck's in-play and out-of-play events,
 * which toggle onMouseDownActiv. A tap is handled by the age read from LevelHarvesterController.
 * At age 5 the first tap hides half the branches and later taps hide all, each after a 1.4 s
 * delay; at age 2 any tap hides all. In both cases TapOnBranch and TapOnBranchUser fire at once,
 * before the delayed hide. Autoplay reaches the same end state without delay and raises only
 * TapOnBranch.
 */
using UnityEngine;
using Harvester;
using DG.Tweening;

public class Branch : MonoBehaviour
{
    private bool onMouseDownActiv;
    public delegate void Callback();
    public static event Callback TapOnBranch;
    public bool OnMouseActive{
        get{
            return onMouseDownActiv;}
        set{
            onMouseDownActiv = value;
        }
    
    }

    void OnEnable()
    {
        // These handlers only set the tap flag; no collider component is touched.
        GarbageTruckController.StandInPositionInPlay +=ActivateCollider; 
        GarbageTruckController.StandInPositionOutPlay +=DeactivateCollider;
    }

    void OnDisable()
    {
        GarbageTruckController.StandInPositionInPlay -= ActivateCollider;
        GarbageTruckController.StandInPositionOutPlay -= DeactivateCollider;
    }

	public static event Callback TapOnBranchUser;
    void OnMouseDown()
    {
        if (onMouseDownActiv)
        {

            // countTapOnBranches lives on the shared controller, so taps on any Branch count
            // together: the first tap moves it from 0 to 1 and hides half, the next from 1 to 2
            // and hides all.
            if (LevelHarvesterController.Instance.GetAge() == 5)
            {
                if (LevelHarvesterController.Instance.countTapOnBranches < 1)
                {
                    LevelHarvesterController.Instance.countTapOnBranches++;
                    // The final true makes the delay ignore Time.timeScale.
                    DOVirtual.DelayedCall(1.4f, () =>
                        {
                            LevelHarvesterController.Instance.HideBranchesHalf();
                        }, true);
                }
                else
                {
                    LevelHarvesterController.Instance.countTapOnBranches++;
                    DOVirtual.DelayedCall(1.4f, () =>
                    {
                        LevelHarvesterController.Instance.HideAllBranches();
                    }, true);
                };

                if (TapOnBranch != null)
                {
                    TapOnBranch();
                };


				if (TapOnBranchUser != null)
				{
					TapOnBranchUser();
				};
            };

            if (LevelHarvesterController.Instance.GetAge() == 2)
            {
                // Sets the count straight to 2, the value the age-5 path reaches after its second
                // tap.
                LevelHarvesterController.Instance.countTapOnBranches = 2;
                DOVirtual.DelayedCall(1.4f, () =>
                    {
                        LevelHarvesterController.Instance.HideAllBranches();
                    }, true);

                if (TapOnBranch != null)
                {
                    TapOnBranch();
                };

				if (TapOnBranchUser != null)
				{
					TapOnBranchUser();
				};
            }

           
        };
    }

    public void ActivateCollider(){
        ActivateColl(true); 
    }
    public void DeactivateCollider(){
        ActivateColl(false);
    }

    private void ActivateColl(bool check){
        onMouseDownActiv = check;
    }

    public void Autoplay()
    {
        LevelHarvesterController.Instance.countTapOnBranches = 2;
        LevelHarvesterController.Instance.HideAllBranches();
        if (TapOnBranch != null)
        {
            TapOnBranch();
        };
    }

	public void AudioHint()
	{
		LevelHarvesterController.Instance.Phrase("p-44");
	}
}
