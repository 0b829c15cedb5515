/*
 * On entering any 2D trigger it stops the paw. If the other object is named LeftBorder or
 * RightBorder, it also disables the matching direction button.
 */
using Sculpture;
using UnityEngine;

public class PawCollisionController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        SC_MainScript.Inst.PawStop();

        if (collision.gameObject.name.Equals("LeftBorder"))
        {
            SC_MainScript.Inst.EnableDisableBtnLeft(false);
        }
        else if (collision.gameObject.name.Equals("RightBorder"))
        {
            SC_MainScript.Inst.EnableDisableBtnRight(false);
        }
    }
}
