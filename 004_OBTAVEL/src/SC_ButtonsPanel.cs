/*
 * Forwards presses of the left, right and catch panel buttons to SC_MainScript. Every release
 * calls ButtonMouseUP and PawStop, so the paw stops whenever any panel button is let go.
 */
using UnityEngine;

public class SC_ButtonsPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several panel buttons it holds the one that woke last.
    /// </summary>
    public static SC_ButtonsPanel Inst;

    public enum ButtonsPanel
    {
        BLeft,
        BRight,
        BCatch
    }

    public ButtonsPanel target;

    void Awake()
    {
        Inst = this;
    }

    private void OnMouseDown()
    {
        if (target == ButtonsPanel.BLeft)
        {
            Sculpture.SC_MainScript.Inst.ButtonLeft();
        }

        if (target == ButtonsPanel.BRight)
        {
            Sculpture.SC_MainScript.Inst.ButtonRight();
        }

        if (target == ButtonsPanel.BCatch)
        {
            Sculpture.SC_MainScript.Inst.ButtonCatch();
        }
    }

    private void OnMouseUp()
    {
        Sculpture.SC_MainScript.Inst.ButtonMouseUP();
        Sculpture.SC_MainScript.Inst.PawStop();
    }
}
