/*
 * Starts and stops three named FX sounds in pairs. Each Stop method passes
 * AudioControllerBase.StopSound the same name that its Play method gave AudioController.PlaySound,
 * so renaming a clip means changing both strings.
 */
using UnityEngine;
using OBTAVEL;
using OBTAVEL.Audio;
using Sorter;

public class PawSoundsFX : MonoBehaviour
{

    

    public void PlayMoveLeftRight()
    {
        AudioController.PlaySound("Zvyk krana", StreamGroup.FX);
    }

    public void StopPlayMoveLeftRight()
    {
        AudioControllerBase.StopSound("Zvyk krana");
    }

    public void PlayMoveUpDown()
    {
        AudioController.PlaySound("Kran", StreamGroup.FX);
    }
    
    public void StopPlayMoveUpDown()
    {
        AudioControllerBase.StopSound("Kran");
    }

    public void PlayDropDetails()
    {
        AudioController.PlaySound("Vusipaytsa detali", StreamGroup.FX);
    }

    public void StopPlayDropDetails()
    {
        AudioControllerBase.StopSound("Vusipaytsa detali");

    }


}
