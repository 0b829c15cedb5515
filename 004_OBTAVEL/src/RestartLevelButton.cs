/*
 * Restarts the current level: it resets the time scale to 1 so a paused game runs again, kills all
 * tweens, then reloads the scene.
 */
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class RestartLevelButton : ButtonClickHandler
{
    protected override void OnButtonClick()
    {
        Time.timeScale = 1;
        DG.Tweening.DOTween.KillAll(false);
        SceneLoader.SwitchToScene(SceneLoader.GetCurrentScene());
    }
}
