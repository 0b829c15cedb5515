/*
 * Turns a mouse press on this object into the RowsMainScript call picked by target, and any
 * release into ButtonMouseUP, which clears the pressed highlights.
 */
using UnityEngine;

public class RW_ButtonPanel : MonoBehaviour {
    public enum Buttons { BSpeedPlus, BSpeedMinus, BRow_0, BRow_1, BRow_2, BRow_3, BRow_4, BRow_5, BRow_6, BRow_7 }

    public Buttons target;
	
    /// <summary>
    /// Unity sends OnMouseDown and OnMouseUp only to an object with an enabled collider, so
    /// RowsMainScript.EnableButtonColl blocks this button when its collider is in collButtonPanel.
    /// </summary>
    void OnMouseDown() {       
       

        if (target == Buttons.BSpeedPlus) {
            RowsMainScript.Inst.ButtonSpeedPlus();
        }

        if (target == Buttons.BSpeedMinus) {
            RowsMainScript.Inst.ButtonSpeedMinus();
        }


        if (target == Buttons.BRow_0) {
            RowsMainScript.Inst.ButtonRow_0();
        }

        if (target == Buttons.BRow_1) {
            RowsMainScript.Inst.ButtonRow_1();
        }

        if (target == Buttons.BRow_2) {
            RowsMainScript.Inst.ButtonRow_2();
        }

        if (target == Buttons.BRow_3) {
            RowsMainScript.Inst.ButtonRow_3();
        }

        if (target == Buttons.BRow_4) {
            RowsMainScript.Inst.ButtonRow_4();
        }

        if (target == Buttons.BRow_5) {
            RowsMainScript.Inst.ButtonRow_5();
        }

        if (target == Buttons.BRow_6) {
            RowsMainScript.Inst.ButtonRow_6();
        }

        if (target == Buttons.BRow_7) {
            RowsMainScript.Inst.ButtonRow_7();
        }
    }

    void OnMouseUp() {
        RowsMainScript.Inst.ButtonMouseUP();
    }
}
