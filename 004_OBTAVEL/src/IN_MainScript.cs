/*
 * Runs the intro of the loader level: a helper vehicle and a reversing truck slide into place at
 * the same time. When the truck stops, its sounds end, its animator switches state and, five
 * seconds later, the goods list enlarges with a voice line. Start also has MainGameSetting build a
 * random goods list and resets saveList to one zero per globalList entry. After the list appears,
 * a delayed tween moves to the storage-rows scene unless KillWaitTween cancels it first.
 * AtlasesOfGoods separately loads the sprite set for the row held in digNumRow.
 */
using DG.Tweening;
using OBTAVEL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IN_MainScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; each newly awakened instance overwrites it.
    /// </summary>
    public static IN_MainScript Inst;

    public Animator animTruckList;
    public Animator animList;
    public Animator animBobikList;

    public List<GameObject> objLinesOfGoods;
    public List<SpriteRenderer> sprImageOfGoodInLine;

    public GameObject objTruck;
    public GameObject objPointForStop;

    public GameObject objBobik;
    public GameObject objPointForBobik;

    #region numberobject
    public int digNumRow;
    public int digNumGood;
    #endregion

    #region timedigit
    public float timeTwo;
    public float timeFive;
    #endregion

    /// <summary>
    /// Replaced wholesale by AtlasesOfGoods, so its length becomes whatever the loaded folder
    /// holds.
    /// </summary>
    public Sprite[] arrayElemOfAtlases = new Sprite[16];
    public AudioSource Dictor;

    #region Auto Transition To NextScene
    [SerializeField] private float waitToTransitionTime;
    [SerializeField] private Button listButton;
    private Tween waitTween;
    #endregion

    void Awake()
    {
        Inst = this;
    }


    void Start()
    {
        OBTAVEL.Audio.AudioControllerBase.Release();
        OBTAVEL.Audio.AudioControllerBase.PlayMusic("BGExcavators");

        objBobik.transform.DOLocalMoveX(objPointForBobik.transform.localPosition.x, 2f)
            .OnComplete(() =>
                {
 
                    animBobikList.SetBool("isKlientMove", true);

                });


        AudioController.PlaySound("Gryzovaya machina", StreamGroup.FX, 1f, true);
        AudioController.PlaySound("Pikaet zadnii xod", StreamGroup.FX, 1f, true);

        // Timeline: the truck arrives at 4 s, the list grows at 4 + 5 = 9 s, and the scene switch
        // fires at 9 s plus waitToTransitionTime.
        objTruck.transform.DOLocalMoveX(objPointForStop.transform.localPosition.x, 4f)
         .OnComplete(() =>
             {
                 OBTAVEL.Audio.AudioControllerBase.StopSound("Gryzovaya machina");
                 OBTAVEL.Audio.AudioControllerBase.StopSound("Pikaet zadnii xod");

                 animTruckList.SetBool("isFinishMoveBack", true);
                 StartCoroutine(ListFromSmallToBig(5));

             });

        // Runs immediately, before either tween finishes; saveList is then rebuilt so its count
        // matches globalList, e.g. six goods give six zeros.
        MainGameSetting.Inst.RandomCreatingListGoods();

        MainGameSetting.Inst.saveList.Clear();
        for (int i = 0; i < MainGameSetting.Inst.globalList.Count; i++)
        {
            MainGameSetting.Inst.saveList.Add(0);
        }
    }
    
    public IEnumerator ListFromSmallToBig(float time)
    {
        yield return new WaitForSeconds(time);

        AudioController.PlaySound("Poyavlenie spiska");
        animList.SetBool("isListBig", true);

        Phrase("p-12");
        WaitTransitionToNextScene();
    }

    private void WaitTransitionToNextScene()
    {
        waitTween = DOVirtual.DelayedCall(waitToTransitionTime, TransitionToNextScene);
    }

    private void TransitionToNextScene()
    {
        // The list button is disabled before loading so a press cannot fire while the scene
        // changes.
        listButton.interactable = false;
        SceneLoader.SwitchToScene(Scenes.SC2_LV1_STORAGE_ROWS);
    }

    public void KillWaitTween()
    {
        // Does nothing if the tween was never created or has already finished, so calling it
        // before the list appears leaves the later transition scheduled.
        if(waitTween != null)
        {
            if (waitTween.IsActive() && waitTween.IsPlaying())
            {
                waitTween.Kill();
            }
        }

    }

    void Update()
    {

    }

    /// <summary>
    /// Returns the clip length in seconds from LocalizationManager so a caller can time follow-up
    /// steps; the VOICE group is released before the new phrase plays.
    /// </summary>
    public float Phrase(string phrase)
    {
        OBTAVEL.AudioController.GetGroup(StreamGroup.VOICE).Release();

        var voice = LocalizationManager.GetSound(phrase);

        float time = voice.length;

        OBTAVEL.AudioController.PlaySound(phrase, StreamGroup.VOICE);

        return time;
    }


    public void AtlasesOfGoods()
    {
        // Each row index 0 to 7 selects one Resources folder; any other value leaves
        // arrayElemOfAtlases as it was.
        if (digNumRow == 0)
        {

            var loadPath = "Images/Level_Loader/B_Barrels";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);


        }

        if (digNumRow == 1)
        {
            var loadPath = "Images/Level_Loader/B_Bricks";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);

        }

        if (digNumRow == 2)
        {
            var loadPath = "Images/Level_Loader/B_Concretes";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);

        }

        if (digNumRow == 3)
        {
            var loadPath = "Images/Level_Loader/B_Details";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);

        }

        if (digNumRow == 4)
        {
            var loadPath = "Images/Level_Loader/B_Roofs";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);

        }

        if (digNumRow == 5)
        {
            var loadPath = "Images/Level_Loader/B_Sacks";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);

        }

        if (digNumRow == 6)
        {
            var loadPath = "Images/Level_Loader/B_Tubes";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);

        }

        if (digNumRow == 7)
        {
            var loadPath = "Images/Level_Loader/B_Woods";
            arrayElemOfAtlases = Resources.LoadAll<Sprite>(loadPath);

        }
    }
}
