/*
 * Lets UI buttons broadcast their LevelHarvesterButtonType through static events for down, up and
 * a general press.
 */
using UnityEngine;


using Harvester;

public class GetButtonType : MonoBehaviour {

    public static event CallbackParam ButtonDown;
    public static event CallbackParam ButtonUp;
    public static event CallbackParam SomeButtonPressed;
    public LevelHarvesterButtonType type;

    public LevelHarvesterButtonType GetTypeButton()
    {
        return type;
    }

    public void On_ButtonDown()
    {
        if (ButtonDown != null)
            ButtonDown(type);
    }
    public void On_ButtonUp()
    {
        if (ButtonUp != null)
            ButtonUp(type);
    }
    public void On_SomeButtonPressed()
    {
        if (SomeButtonPressed != null)
            SomeButtonPressed(type);
        // A general press also counts as a button down, so ButtonDown fires after
        // SomeButtonPressed.
        On_ButtonDown();

    }
}
