/*
 * Turns mouse presses on this object's collider into calls on the LoaderMainScript singleton,
 * chosen by the target set in the Inspector.
 */
using UnityEngine;

public class ButtonPanel : MonoBehaviour
{
    public enum Buttons
    {
        BLeft,
        BRight,
        BUp,
        BDown,
        BCatch,
        BTruck
    }

    public Buttons target;

    /// <summary>
    /// Exactly one branch matches because target holds a single enum value; pressing a BUp button
    /// calls only ButtonUp.
    /// </summary>
    void OnMouseDown()
    {
        if (target == Buttons.BLeft)
        {
            LoaderMainScript.Inst.ButtonLeft();
        }
        if (target == Buttons.BRight)
        {
            LoaderMainScript.Inst.ButtonRight();
        }

        if (target == Buttons.BUp)
        {
            LoaderMainScript.Inst.ButtonUp();
        }

        if (target == Buttons.BDown)
        {
            LoaderMainScript.Inst.ButtonDown();
        }

        if (target == Buttons.BCatch)
        {
            LoaderMainScript.Inst.ButtonCatch();
        }

        if (target == Buttons.BTruck)
        {
            LoaderMainScript.Inst.ButtonTruck();
        }

    }

    /// <summary>
    /// Only left and right have their own release handlers; ButtonMouseUP runs on every release
    /// whatever the target, so releasing BCatch calls just ButtonMouseUP.
    /// </summary>
    void OnMouseUp()
    {
        if (target == Buttons.BLeft)
        {

            LoaderMainScript.Inst.ButtonLeftUp();
        }

        if (target == Buttons.BRight)
        {
            LoaderMainScript.Inst.ButtonRightUp();
        }

        LoaderMainScript.Inst.ButtonMouseUP();
    }
}
