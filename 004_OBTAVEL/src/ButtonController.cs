/*
 * Turns raw press and release events from GetButtonType, plus tree-down events from
 * MainTreeController, into static per-button events. Each call gates them by two flags read fresh
 * from LevelHarvesterController. Left, right and seed presses, and left and right releases, pass
 * only while deactivateUIButtons is false. The saw press passes only while deactivateSawButton is
 * false. A passed saw press sets both flags true before raising ButtonSawDown, and nothing here
 * clears them. Releases of seed or saw are ignored.
 */
using UnityEngine;
using Harvester;

public class ButtonController : MonoBehaviour
{

    private bool DeactivateUIButtons;
    private bool DeactivateSawButton;

    public static event Callback ButtonLeftDown;
    public static event Callback ButtonRightDown;
    public static event Callback ButtonLeftUp;
    public static event Callback ButtonRightUp;
    public static event Callback ButtonSawDown;
    public static event Callback ButtonSeedingDown;

    void OnEnable()
    {
        GetButtonType.ButtonDown += ClickResponseDown;
        GetButtonType.ButtonUp += ClickResponseUp;
        // The tree's event goes through the same press handler, so it must carry a
        // LevelHarvesterButtonType and meets the same flag gates as a UI press.
        MainTreeController.OnTreeDown += ClickResponseDown;
    }

    void OnDisable()
    {
        GetButtonType.ButtonDown -= ClickResponseDown;
        GetButtonType.ButtonUp -= ClickResponseUp;
        MainTreeController.OnTreeDown -= ClickResponseDown;
    }


    void ClickResponseDown(LevelHarvesterButtonType type)
    {

        // The flags are copied on every call rather than cached, so a change made elsewhere takes
        // effect on the next press.
        DeactivateUIButtons = LevelHarvesterController.Instance.deactivateUIButtons;
        DeactivateSawButton = LevelHarvesterController.Instance.deactivateSawButton;

        switch (type)
        {
            case LevelHarvesterButtonType.Left:

                if (ButtonLeftDown != null && (!DeactivateUIButtons))
                {
                    ButtonLeftDown();
                }

                break;

            case LevelHarvesterButtonType.Right:

                if (ButtonRightDown != null && (!DeactivateUIButtons))
                {
                    ButtonRightDown();
                }

                break;
    
            case LevelHarvesterButtonType.Seed:

                if (ButtonSeedingDown != null && (!DeactivateUIButtons))
                {
                    ButtonSeedingDown();
                }

                break;

            case LevelHarvesterButtonType.Saw:

                // With no ButtonSawDown subscriber the flags stay unchanged.
                if (ButtonSawDown != null && (!DeactivateSawButton))
                {
                    // запрет на нажатия кнопок 
                    LevelHarvesterController.Instance.deactivateSawButton = true;
                    // Both flags are set before the event fires, so any press arriving during or
                    // after the saw handlers, including a second saw press, is dropped.
                    LevelHarvesterController.Instance.deactivateUIButtons = true;
            
                    ButtonSawDown();
                }
                break;
            default:
                break;
        }
    }



    void ClickResponseUp(LevelHarvesterButtonType type)
    {

        DeactivateUIButtons = LevelHarvesterController.Instance.deactivateUIButtons;
        DeactivateSawButton = LevelHarvesterController.Instance.deactivateSawButton;

        switch (type)
        {
            case LevelHarvesterButtonType.Left:
                if (ButtonLeftUp != null && (!DeactivateUIButtons))
                {
                    ButtonLeftUp();
                }

                break;
            case LevelHarvesterButtonType.Right:
                if (ButtonRightUp != null && (!DeactivateUIButtons))
                {

                    ButtonRightUp();

                }

                break;
            default:
                break;
        }      
    }

}
