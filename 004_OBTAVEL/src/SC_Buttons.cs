/*
 * Turns a mouse press on this object's collider into one SC_MainScript call, chosen by the target
 * set in the Inspector, and calls ButtonMouseUP on every release. Part, place-part and star values
 * each call the handler with the matching name. BAllFigure and BPodium both call ButtonCatch.
 * BLeft, BRight and BCatch have no branch here, so pressing them only triggers the release call.
 */
using UnityEngine;

public class SC_Buttons : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with many buttons in the scene it holds the one that woke last.
    /// </summary>
    public static SC_Buttons Inst;

    /// <summary>
    /// Unity stores enum fields by their integer value, so inserting or reordering entries shifts
    /// the targets already assigned in scenes.
    /// </summary>
    public enum Buttons
    {
        BLeft,
        BRight,
        BCatch,
        BPart_0,
        BPart_1,
        BPart_2,
        BPart_3,
        BPart_4,
        BPart_5,
        BPart_6,
        BPart_7,
        BPlacePart_0,
        BPlacePart_1,
        BPlacePart_2,
        BPlacePart_3,
        BPlacePart_4,
        BPlacePart_5,
        BPlacePart_6,
        BPlacePart_7,
        BGlobeStar_0,
        BGlobeStar_1,
        BGlobeStar_2,
        BFishStar_0,
        BFishStar_1,
        BFishStar_2,
        BHorseStar_0,
        BHorseStar_1,
        BHorseStar_2,
        BDragonStar_0,
        BDragonStar_1,
        BDragonStar_2,
        BShipStar_0,
        BShipStar_1,
        BShipStar_2,
        BShipStar_3,
        BShipStar_4,
        BShipStar_5,
        BShipStar_6,
        BAllFigure,
        BPodium
    }

    /// <summary>
    /// Set per instance in the Inspector, and decides which handler a press reaches.
    /// </summary>
    public Buttons target;

    void Awake()
    {
        Inst = this;
    }

    /// <summary>
    /// Needs a collider on this object. The checks are independent, but target holds one value, so
    /// at most one handler runs per press.
    /// </summary>
    private void OnMouseDown()
    {
        if (target == Buttons.BPart_0)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_0();
        }

        if (target == Buttons.BPart_1)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_1();
        }

        if (target == Buttons.BPart_2)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_2();
        }

        if (target == Buttons.BPart_3)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_3();
        }

        if (target == Buttons.BPart_4)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_4();
        }

        if (target == Buttons.BPart_5)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_5();
        }

        if (target == Buttons.BPart_6)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_6();
        }

        if (target == Buttons.BPart_7)
        {
            Sculpture.SC_MainScript.Inst.ButtonPart_7();
        }

        if (target == Buttons.BPlacePart_0)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_0();
        }

        if (target == Buttons.BPlacePart_1)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_1();
        }

        if (target == Buttons.BPlacePart_2)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_2();
        }

        if (target == Buttons.BPlacePart_3)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_3();
        }

        if (target == Buttons.BPlacePart_4)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_4();
        }

        if (target == Buttons.BPlacePart_5)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_5();
        }

        if (target == Buttons.BPlacePart_6)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_6();
        }

        if (target == Buttons.BPlacePart_7)
        {
            Sculpture.SC_MainScript.Inst.ButtonPlacePart_7();
        }

        if (target == Buttons.BGlobeStar_0)
        {
            Sculpture.SC_MainScript.Inst.ButtonGlobeStar_0();
        }

        if (target == Buttons.BGlobeStar_1)
        {
            Sculpture.SC_MainScript.Inst.ButtonGlobeStar_1();
        }

        if (target == Buttons.BGlobeStar_2)
        {
            Sculpture.SC_MainScript.Inst.ButtonGlobeStar_2();
        }

        if (target == Buttons.BFishStar_0)
        {
            Sculpture.SC_MainScript.Inst.ButtonFishStar_0();
        }

        if (target == Buttons.BFishStar_1)
        {
            Sculpture.SC_MainScript.Inst.ButtonFishStar_1();
        }

        if (target == Buttons.BFishStar_2)
        {
            Sculpture.SC_MainScript.Inst.ButtonFishStar_2();
        }

        if (target == Buttons.BHorseStar_0)
        {
            Sculpture.SC_MainScript.Inst.ButtonHorseStar_0();
        }

        if (target == Buttons.BHorseStar_1)
        {
            Sculpture.SC_MainScript.Inst.ButtonHorseStar_1();
        }

        if (target == Buttons.BHorseStar_2)
        {
            Sculpture.SC_MainScript.Inst.ButtonHorseStar_2();
        }

        if (target == Buttons.BDragonStar_0)
        {
            Sculpture.SC_MainScript.Inst.ButtonDragonStar_0();
        }

        if (target == Buttons.BDragonStar_1)
        {
            Sculpture.SC_MainScript.Inst.ButtonDragonStar_1();
        }

        if (target == Buttons.BDragonStar_2)
        {
            Sculpture.SC_MainScript.Inst.ButtonDragonStar_2();
        }

        if (target == Buttons.BShipStar_0)
        {
            Sculpture.SC_MainScript.Inst.ButtonShipStar_0();
        }

        if (target == Buttons.BShipStar_1)
        {
            Sculpture.SC_MainScript.Inst.ButtonShipStar_1();
        }

        if (target == Buttons.BShipStar_2)
        {
            Sculpture.SC_MainScript.Inst.ButtonShipStar_2();
        }

        if (target == Buttons.BShipStar_3)
        {
            Sculpture.SC_MainScript.Inst.ButtonShipStar_3();
        }

        if (target == Buttons.BShipStar_4)
        {
            Sculpture.SC_MainScript.Inst.ButtonShipStar_4();
        }

        if (target == Buttons.BShipStar_5)
        {
            Sculpture.SC_MainScript.Inst.ButtonShipStar_5();
        }

        if (target == Buttons.BShipStar_6)
        {
            Sculpture.SC_MainScript.Inst.ButtonShipStar_6();
        }

        // A press on either the whole figure or the podium acts the same as the catch button.
        if (target == Buttons.BAllFigure)
        {
            Sculpture.SC_MainScript.Inst.ButtonCatch();
        }

        if (target == Buttons.BPodium)
        {
            Sculpture.SC_MainScript.Inst.ButtonCatch();
        }
    }

    /// <summary>
    /// Unity sends this after a press on this collider, even if the pointer has left it, so the
    /// release always reaches SC_MainScript.
    /// </summary>
    private void OnMouseUp()
    {
        Sculpture.SC_MainScript.Inst.ButtonMouseUP();
    }
}
