/*
 * Controls a Spine-animated driver through one serialized SkeletonAnimation. It swaps the mouth
 * attachment for sad or happy faces, mirrors the skeleton horizontally and picks one of eleven
 * skins at random. It plays animations on track 0, where each new one replaces whatever that track
 * was playing.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


public class Driver : MonoBehaviour
{

    [SerializeField] private SkeletonAnimation skeletonAnimationDriver;

    public void SadDriverInCar()
    {
        skeletonAnimationDriver.skeleton.SetAttachment("Mouth", "Bad");
    }

    public void HappyDriverInCar()
    {
        skeletonAnimationDriver.skeleton.SetAttachment("Mouth", "Close");
    }

    public void TurnDriver(bool state)
    {
        // true mirrors the skeleton horizontally; false restores its unflipped facing.
        skeletonAnimationDriver.skeleton.FlipX = state;
    }

    public void AssignRandomDriver()
    {
        // The integer Range excludes its upper bound, so randDriver is 0 to 10. Each value matches
        // exactly one case below, giving each skin a one-in-eleven chance.
        int randDriver = Random.Range(0, 11);
        switch (randDriver)
        {
            case 0:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("CatGirl");
                }
                break;
            case 1:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("DogBoy");
                }
                break;
            case 8:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("RaccoonBoy");
                }
                break;
            case 2:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("HippoBoy");
                }
                break;
            case 4:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("HippoGirl");
                }
                break;
            case 5:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("GiraffeGirl");
                }
                break;
            case 6:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("GiraffeBoy");
                }
                break;
            case 7:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("PandaBoy");
                }
                break;
            case 3:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("PandaGirl");
                }
                break;
            case 9:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("RhinoBoy");
                }
                break;
            case 10:
                {
                    skeletonAnimationDriver.skeleton.SetSkin("RhinoGirl");
                }
                break;
        }
    }

    public void HandWaving()
    {
        // Plays the wave once without looping. It uses track 0 like SetAnim, so it replaces the
        // animation currently on that track.
        skeletonAnimationDriver.state.SetAnimation(0, "HandWaveShort", false);
    }

    public void SetAnim(string name, bool loop)
    {
        skeletonAnimationDriver.state.SetAnimation(0, name, loop);
    }
}
