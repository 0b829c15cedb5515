/*
 * Plays the button sound on click unless it is already playing, so fast repeated clicks don't
 * stack copies.
 */
using OBTAVEL;
using UnityEngine;

public class AudioButtonExcavators : MonoBehaviour
{
    public void Click()
    {
        if (!OBTAVEL.Audio.AudioControllerBase.IsSoundPlaying("knopka"))
        {
            AudioController.PlaySound("knopka", StreamGroup.FX, 1);
        }
    }
}
