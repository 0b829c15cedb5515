/*
 * Forwards a click from the shared button handler to RowsMainScript's speed-up or slow-down
 * method, picked by target.
 */
using UnityEngine;

namespace StorageRows {
    public class ControlButton : OBTAVEL.ButtonClickHandler {
        public enum Buttons {
            BSpeedPlus, BSpeedMinus
        }

        public Buttons target;
        
        protected override void OnButtonClick() {
            if ( target == Buttons.BSpeedPlus ) {
                RowsMainScript.Inst.ButtonSpeedPlus();
            } 

            if ( target == Buttons.BSpeedMinus ) {
                RowsMainScript.Inst.ButtonSpeedMinus();
            } 
        }
    }
}
