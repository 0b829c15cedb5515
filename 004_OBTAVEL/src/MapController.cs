/*
 * Plays a scripted map tour: ambient sound loops, a camera zoom onto the office, then a chain of
 * cuts hidden behind a flash showing Martin, sclad, garage and office with voiced phrases. It ends
 * with zakazchik walking in and one icon that can be tapped. Each stage starts from the OnComplete
 * of a flash fade or from a DOTween delayed call, and most stages begin with DOTween.KillAll so
 * tweens from the stage before do not run on. Phrase returns the clip length, which sets how long
 * the next step waits. Once the icon is shown, GoTimer loads nextScene after about ten seconds
 * unless an icon tap stops it first.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;

public class MapController : MonoBehaviour
{
    public GameObject zakazchik;
    public Transform posDestinationFofZakazchik;

    public SkinnedMeshRenderer[] flagsObjects;

    public GameObject office;
    public GameObject garage;
    public GameObject sclad;
    public SpriteRenderer flash;

    public GameObject officeDemonstrate;
    public GameObject garageDemonstrate;
    public GameObject scladDemonstrate;

    public Transform endPos;

    public Animator martinAnimation;

    public GameObject hippo;

    /// <summary>
    /// Порядок иконок по индексам должен совпадать с порядком уровней в перечислении Scenes
    /// </summary> 
    public GameObject[] icons;
    public FlagLanguage[] flags;

    private Dictionary<Levels, bool> levelsList;
    /// <summary>
    /// Loop flag for GoTimer; StopTimer clears it so the loop ends at its next check.
    /// </summary>
    private bool timerWork = true;
    /// <summary>
    /// Orthographic size as placed in the scene, read in Start before any zoom; the demonstrate
    /// stages restore it.
    /// </summary>
    private float startOrtSize;
    private float timer;
    /// <summary>
    /// Scene GoTimer loads when the countdown runs out; set when icon 0 is activated.
    /// </summary>
    private Scenes nextScene;
    private Camera cam;

    /// <summary>
    /// Counts whole seconds. The count is raised before the wait and checked after it, so starting
    /// from 0 the tenth pass, about ten seconds in, stops the timer and switches to nextScene with
    /// no transition.
    /// </summary>
    private IEnumerator GoTimer()
    {
        while (timerWork)
        {
            timer++;
            yield return new WaitForSeconds(1);
            if (timer >= 10)
            {
                StopTimer();
                SceneLoader.SwitchToScene(nextScene, OBTAVEL.SceneManagement.TransitionMethod.NONE, -1);
            }
        }
    }

    /// <summary>
    /// StopCoroutine by name matches GoTimer only because it is started with the string overload of
    /// StartCoroutine.
    /// </summary>
    private void StopTimer()
    {
        timer = 0;
        timerWork = false;
        StopCoroutine("GoTimer");
    }

    // Use this for initialization
    void Start()
    {
         AudioController.Release();
         AudioController.PlayMusic("BGMap");

         PlaySounds();
        cam = Camera.main;
        startOrtSize = cam.orthographicSize;
        // Starts the tour: five seconds from now the camera heads for the office and zooms in.
        CameraMoveOnOffice(5);

        // Values are truncated, e.g. 4:3 gives 133.33, which becomes 133; only 200 and 133 move
        // the hippo, and any other ratio leaves it where the scene placed it.
        switch ((int)(cam.aspect * 100)) // 16:9 (177) 4:3 (133) 16:10 (160) 5:4 (125)
        {
            case 200:
                hippo.transform.localPosition = new Vector3(-7.5f, -4.5f, 0);
                break;
            case 133:
                hippo.transform.localPosition = new Vector3(-5f, -4.5f, 0);
                break;
        }
    }

    private void OnEnable()
    {
        // A tap on any icon stops the automatic scene switch; OnDisable removes the handler from
        // the static event.
        IconController.tapOnIcon += StopTimer;
    }

    private void OnDisable()
    {
        IconController.tapOnIcon -= StopTimer;
    }

    private void PlaySounds()
    {
        // The looping factory sound plays alongside birds every 8 s and a random work sound every
        // 3 s.
        AudioController.PlaySound("Zavod", StreamGroup.FX, 1, true);
        StartCoroutine(BirdSounds(8));
        StartCoroutine(PlayRandomSoundWithInterval(3));
    }

    private void StopPlaySounds()
    {
        // StopAllCoroutines ends both sound loops and also GoTimer if it is running.
        StopAllCoroutines();
        AudioController.StopSound("Zavod");
    }

    private IEnumerator BirdSounds(float interval)
    {
        while (true)
        {
            // The wait comes first, so the first bird call is one interval after start.
            yield return new WaitForSeconds(interval);
            AudioController.PlaySound("Ptizu", StreamGroup.FX);
        }
    }

    private IEnumerator PlayRandomSoundWithInterval(float interval)
    {
        string[] rndSnds = {"Svarka", "Svistok", "Tyrbinka"};

        while (true)
        {
            yield return new WaitForSeconds(interval);
            // Range with int bounds excludes the upper bound, so the index is 0, 1 or 2.
            AudioController.PlaySound(rndSnds[UnityEngine.Random.Range(0, rndSnds.Length)], StreamGroup.FX);
        }
    }

    private void SetFlags()
    {
        // Every matching entry overwrites the materials, so with duplicates the last match wins;
        // with no match the flags keep their current material.
        foreach (var langFlag in flags)
            if (langFlag.language == Languages.Languages.GetLanguage())
                foreach (var flag in flagsObjects)
                    flag.material = langFlag.material;
    }

    /// <summary>
    /// Returns the clip length in seconds so callers can wait for the phrase to end, or 0 when
    /// there is no localized clip or the same phrase is already playing, which makes the follow-up
    /// delay zero.
    /// </summary>
    private float Phrase(string phrase)
    {
        var sound = LocalizationManager.GetSound(phrase);
        if (sound != null && !AudioControllerBase.IsSoundPlaying(phrase))
        {
            AudioController.GetGroup(StreamGroup.VOICE).Release();
            float length = sound.length;
            AudioController.PlaySound(phrase, StreamGroup.VOICE);
            return length;
        }
        else return 0;
    }

    /// <summary>
    /// With delay 5: at 5 s the camera moves over 3 s and the size shrinks to 1 over 5 s; at 7.5 s
    /// the flash fades in over 2 s and StartOffice runs at 9.5 s, while the size tween, due to end
    /// at 10 s, is still running. The true argument makes the delays ignore Time.timeScale.
    /// </summary>
    private void CameraMoveOnOffice(float delay)
    {
        Vector3 posDestin = new Vector3(office.transform.position.x, office.transform.position.y, -15);
        DOVirtual.DelayedCall(delay, () =>
        {
            cam.transform.DOMove(posDestin, 3);
            cam.DOOrthoSize(1, 5);
        }, true);

        DOVirtual.DelayedCall(delay * 1.5f, () => { flash.DOFade(1, 2).OnComplete(StartOffice); }, true);
    }

    private void StartOffice()
    {
        // Kills the unfinished zoom and move tweens so they cannot override the size and position
        // set below.
        DOTween.KillAll();

        // Ambient loops stop for the office cut; StartDemonstrate starts them again.
        StopPlaySounds();
        //Камера меняла размер, чтобы на узком экране все влезало
        if ((int)(cam.aspect * 100) < 200)
            cam.orthographicSize = 5;
        else cam.orthographicSize = 4.6f;

        // The camera jumps while the flash is still opaque, so the cut is hidden.
        Vector3 posCam = new Vector3(officeDemonstrate.transform.position.x, officeDemonstrate.transform.position.y, -15);
        martinAnimation.enabled = true;
        cam.transform.position = posCam;

        //Фейдим вспышкой обратно и запускаем анимацию Мартина - где он машет а уходит, каждый раз Вспышка фейдится обратно
        flash.DOFade(0, 2).OnComplete(() =>
        {
            martinAnimation.SetTrigger("Hi");
            DOVirtual.DelayedCall(1, () =>
            {
                // Talk lasts as long as the p-1 clip; with no clip phrD is 0 and Exit follows at
                // once.
                float phrD = Phrase("p-1");
                martinAnimation.SetTrigger("Talk");
                DOVirtual.DelayedCall(phrD, () =>
                {
                    martinAnimation.SetTrigger("Exit");
                    DOVirtual.DelayedCall(3, () =>
                    {
                        // The negative x scale mirrors the hippo horizontally at 1.5 times size.
                        hippo.transform.localScale = new Vector3(-1.5f, 1.5f);
                        flash.DOFade(1, 2).OnComplete(() => {
                            // Hands over to the sclad stage, which leads to the garage and then
                            // the office stages in turn.
                            StartDemonstrate(sclad, "p-2", StartScladDemonstrate);
                        });
                    });
                });
            }, true);
        });
    }

    /// <summary>
    /// Resets the camera to the origin at the start size, fades the flash out, enables the object's
    /// animator and voices the phrase. The office gets its own ending; for any other object the
    /// flash fades back in after 2 s and then metod, which may be null, is called.
    /// </summary>
    private void StartDemonstrate(GameObject objDemonstrate, string phraze, Action metod)
    {
        DOTween.KillAll();
        PlaySounds();
        cam.orthographicSize = startOrtSize;
        Vector3 posCam = new Vector3(0, 0, -15);
        cam.transform.position = posCam;
        flash.DOFade(0, 2).OnComplete(() =>
        {
            objDemonstrate.gameObject.GetComponent<Animator>().enabled = true;
            float phrD = Phrase(phraze);

            // The office is the last stage: 7 s in, p-5 plays while all icons are shown, and they
            // are hidden when the clip ends; metod is not called on this branch.
            if (objDemonstrate == office) DOVirtual.DelayedCall(7, () => {
                float phr = Phrase("p-5");
                ActivateIcons();
                DOVirtual.DelayedCall(phr, DeactivateIcons);
            });
            else DOVirtual.DelayedCall(2, () => {
                flash.DOFade(1, 2).OnComplete(() => {
                    metod?.Invoke();
                });
            });

        });
    }

    /// <summary>
    /// Cuts to scladDemonstrate with the ambience off; after the fade out it waits 1 s and pans the
    /// camera to endPos.x over 8 s, then flashes into the garage stage.
    /// </summary>
    private void StartScladDemonstrate()
    {
        DOTween.KillAll();
        StopPlaySounds();
        cam.orthographicSize = startOrtSize;
        Vector3 posCam = new Vector3(scladDemonstrate.transform.position.x, scladDemonstrate.transform.position.y, -15);
        cam.transform.position = posCam;
        flash.DOFade(0, 2).OnComplete(DelayMoveToScalad);
    }

    /// <summary>
    /// Garage counterpart of StartScladDemonstrate; its pan ends in the office stage.
    /// </summary>
    private void StartGarageDemonstrate()
    {
        DOTween.KillAll();
        StopPlaySounds();
        cam.orthographicSize = startOrtSize;
        Vector3 posCam = new Vector3(garageDemonstrate.transform.position.x, garageDemonstrate.transform.position.y, -15);
        cam.transform.position = posCam;
        flash.DOFade(0, 2).OnComplete(DelayMoveToGarage);
    }

    /// <summary>
    /// Shows every icon with its animator on; in this class CanTap is set only by ActivateIcon.
    /// </summary>
    private void ActivateIcons()
    {
        foreach (var icon in icons)
        {
            icon.SetActive(true);
            icon.gameObject.GetComponent<Animator>().enabled = true;
        }
    }

    /// <summary>
    /// Shows one icon and lets it be tapped; the object must carry an IconController.
    /// </summary>
    private void ActivateIcon(int index)
    {
        icons[index].SetActive(true);
        icons[index].gameObject.GetComponent<IconController>().CanTap = true;
    }

    private void DeactivateIcons()
    {
        foreach (var icon in icons)
            icon.SetActive(false);

        // After a 2 s pause zakazchik walks in.
        DOVirtual.DelayedCall(2f, () => { RandChoiseLevel(); }, true);
    }

    /// <summary>
    /// Moves zakazchik along x to posDestinationFofZakazchik over 2 s at constant speed. On arrival
    /// p-9 plays, p-10 follows, icon 0 becomes tappable and the ten-second switch to SC0_INTRO_LIST
    /// starts; the choice is fixed.
    /// </summary>
    private void RandChoiseLevel()
    {
        zakazchik.transform.DOMoveX(posDestinationFofZakazchik.position.x, 2).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                zakazchik.gameObject.GetComponentInChildren<Animator>().SetTrigger("stop");
                float phr = Phrase("p-9");
                // p-10 is scheduled for when p-9 should end; if Phrase returned 0, it starts
                // almost at once.
                DOVirtual.DelayedCall(phr, () => { Phrase("p-10"); }, true);
                ActivateIcon(0);
                nextScene = Scenes.SC0_INTRO_LIST;
                StartCoroutine("GoTimer");
            }
        );
    }

    /// <summary>
    /// The same Hi, Talk, Exit steps as in StartOffice, split into methods chained through
    /// DelayedCall.
    /// </summary>
    private void MartinHi()
    {
        martinAnimation.SetTrigger("Hi");
        DOVirtual.DelayedCall(1, MartinTalk, true);
    }

    private void DelayMoveToScalad()
    {
        DOVirtual.DelayedCall(1, MartinMoveToScalad, true);
    }

    private void DelayMoveToGarage()
    {
        DOVirtual.DelayedCall(1, MartinMoveToGarage, true);
    }

    /// <summary>
    /// The same arrival steps that RandChoiseLevel runs at the end of the walk.
    /// </summary>
    private void ShowZakazchik()
    {
        zakazchik.gameObject.GetComponentInChildren<Animator>().SetTrigger("stop");
        float phr = Phrase("p-9");
        DOVirtual.DelayedCall(phr, () => { Phrase("p-10"); }, true);
        ActivateIcon(0);
        nextScene = Scenes.SC0_INTRO_LIST;
        StartCoroutine("GoTimer");
    }

    private void MartinTalk()
    {
        float phr = Phrase("p-1");
        martinAnimation.SetTrigger("Talk");
        DOVirtual.DelayedCall(phr, MartinExit, true);
    }

    /// <summary>
    /// This pan ends on PlayFlashOffice, so the garage stage leads to the office.
    /// </summary>
    private void MartinMoveToGarage()
    {
        cam.transform.DOMoveX(endPos.position.x, 8).OnComplete(PlayFlashOffice);
    }

    /// <summary>
    /// This pan ends by flashing into the garage stage.
    /// </summary>
    private void MartinMoveToScalad()
    {
        cam.transform.DOMoveX(endPos.position.x, 8).OnComplete(PlayFlashGarage);
    }

    private void MartinExit()
    {
        martinAnimation.SetTrigger("Exit");
        DOVirtual.DelayedCall(3, ShowHippo, true);
    }

    private void PlayFlashOffice()
    {
        flash.DOFade(1, 2).OnComplete(() => { StartDemonstrate(office, "p-4", null); });
    }

    private void PlayFlashGarage()
    {
        flash.DOFade(1, 2).OnComplete(() => { StartDemonstrate(garage, "p-3", StartGarageDemonstrate); });
    }

    /// <summary>
    /// The same steps that close StartOffice: the hippo is mirrored, then the flash leads into the
    /// sclad stage.
    /// </summary>
    private void ShowHippo()
    {
        hippo.transform.localScale = new Vector3(-1.5f, 1.5f);
        flash.DOFade(1, 2).OnComplete(() => { StartDemonstrate(sclad, "p-2", StartScladDemonstrate); });
    }

    /// <summary>
    /// Starts the garage stage directly, with no flash fade before it.
    /// </summary>
    private void PlaySoundsScalad()
    {
        StartDemonstrate(garage, "p-3", StartGarageDemonstrate);
    }

    private void JustPlaySound()
    {
        StartDemonstrate(office, "p-4", null);
    }

    private void MartinMove()
    {
        StartDemonstrate(sclad, "p-2", StartScladDemonstrate);
    }
}
