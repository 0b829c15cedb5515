/*
 * Runs the finishing scene. Start starts the level timer and shows one goods line per entry of
 * MainGameSetting.Inst.globalList. Each line's sprite comes from a Resources folder chosen by the
 * entry's first character, at an index read from its third and fourth characters. At the same
 * time, objBobik is tweened to its point, and a coroutine later drives the truck out and awards
 * points. digNumRow and digNumGood are shared between Start and AtlasesOfGoods: Start has to set
 * digNumRow before each call, because AtlasesOfGoods reads it to replace arrayElemOfAtlases.
 */
using DG.Tweening;
using OBTAVEL;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FIN_MainScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several instances it holds the one that woke last.
    /// </summary>
    public static FIN_MainScript Inst;

    public Scenes target;

    public Animator animTruckListFinish;
    public Animator animListFinish;
    public Animator animBobikListFin;

    public List<GameObject> objLinesOfGoods;

    public List<SpriteRenderer> sprImageOfGoodInLine;

    public GameObject objTruck;
    public GameObject objPointForExit;
    public GameObject objBobik;
    public GameObject objPointForBobik;

    /// <summary>
    /// The initial 16 slots are replaced by whatever AtlasesOfGoods loads for a matching row.
    /// </summary>
    public Sprite[] arrayElemOfAtlases = new Sprite[16];

    public int digNumRow;
    public int digNumGood;

    public AudioSource Dictor;

    private void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        LevelStatisticsPanelSpec.Instance.StartTimer();

        // Both objLinesOfGoods and sprImageOfGoodInLine need at least as many entries as
        // globalList, or indexing them throws.
        for (int i = 0; i < MainGameSetting.Inst.globalList.Count; i++)
        {
            objLinesOfGoods[i].SetActive(true);

            string unit = MainGameSetting.Inst.globalList[i];

            if (unit != null)
            {
                // A non-null entry needs at least four characters. For example, first char '3'
                // with third and fourth "07" loads B_Details and takes sprite 7.
                char c = unit[0];
                char c1 = unit[1];
                char c2 = unit[2];
                char c3 = unit[3];

                // Int32.Parse throws if the character is not a digit.
                int numAtlas = Int32.Parse(c.ToString());
                digNumRow = numAtlas;

                string stringComand = String.Empty;
                stringComand = string.Concat(c2.ToString(), c3.ToString());
                digNumGood = Int32.Parse(stringComand);
                // A digNumRow outside 0–7 loads nothing, and the array from the previous entry
                // stays.
                AtlasesOfGoods();

                // digNumGood must be below the length of the loaded array, or this throws.
                sprImageOfGoodInLine[i].sprite = this.arrayElemOfAtlases[digNumGood];
            }
        }

        // Runs alongside the objBobik tween below rather than after it. Its flags fire 2 + 5 = 7
        // seconds after Start.
        StartCoroutine(ListFromSmallToBig(2f, 5f));

        objBobik.transform.DOLocalMoveX(objPointForBobik.transform.localPosition.x, 2f, false).OnComplete(delegate
        {
            animBobikListFin.SetBool("isAtClient", true);
            animListFinish.SetBool("isListGallBig", true);
        });
    }

    /// <summary>
    /// Waits time1 and then time2 before setting the list and truck flags and moving the truck.
    /// </summary>
    public IEnumerator ListFromSmallToBig(float time1, float time2)
    {
        yield return new WaitForSeconds(time1);
        
        yield return new WaitForSeconds(time2);

        animListFinish.SetBool("isListGallSmall", true);

        animTruckListFinish.SetBool("isTruckGoway", true);


        // Scoring happens only when the 4-second truck tween completes.
        objTruck.transform.DOLocalMoveX(objPointForExit.transform.localPosition.x, 4f, false).OnComplete(delegate
        {
            // The score factor is indexTime times timeTimer; above 0.7 gives 50 points, from 0.3
            // to 0.7 gives 25, below 0.3 gives 10.
            float checkScor = MainGameSetting.Inst.indexTime * MainGameSetting.Inst.timeTimer;

            // For example, 0.5 × 1.0 = 0.5 falls in the middle band and scores 25.
            if (checkScor > 0.7f)
            {
                LevelStatisticsPanelSpec.Instance.Scoring(50);
                LevelStatisticsPanelSpec.Instance.ScoringLevel();
            }
            else if (checkScor <= 0.7f && checkScor >= 0.3f)
            {
                LevelStatisticsPanelSpec.Instance.Scoring(25);
                LevelStatisticsPanelSpec.Instance.ScoringLevel();
            }
            else if (checkScor < 0.3f)
            {
                LevelStatisticsPanelSpec.Instance.Scoring(10);
                LevelStatisticsPanelSpec.Instance.ScoringLevel();
            }
        });
    }

    void Update()
    {

    }

    /// <summary>
    /// Stops whatever is playing in the VOICE group, plays the localized clip, and returns its
    /// length in seconds so callers can wait for it to finish.
    /// </summary>
    public float Phrase(string phrase)
    {
        AudioController.GetGroup(StreamGroup.VOICE).Release();

        AudioClip currClip = LocalizationManager.GetSound(phrase);

        float waitTime = currClip.length;

        AudioController.PlaySound(phrase, StreamGroup.VOICE, 1, loop: false);

        return waitTime;
    }

    /// <summary>
    /// Maps digNumRow 0–7 to one folder under Resources and loads every Sprite in it. Any other
    /// value leaves arrayElemOfAtlases unchanged.
    /// </summary>
    public void AtlasesOfGoods()
    {
        if (digNumRow == 0)
        {
            string way = "Images/Level_Loader/B_Barrels";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }

        if (digNumRow == 1)
        {
            string way = "Images/Level_Loader/B_Bricks";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }

        if (digNumRow == 2)
        {
            string way = "Images/Level_Loader/B_Concretes";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }

        if (digNumRow == 3)
        {
            string way = "Images/Level_Loader/B_Details";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }

        if (digNumRow == 4)
        {
            string way = "Images/Level_Loader/B_Roofs";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }

        if (digNumRow == 5)
        {
            string way = "Images/Level_Loader/B_Sacks";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }

        if (digNumRow == 6)
        {
            string way = "Images/Level_Loader/B_Tubes";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }

        if (digNumRow == 7)
        {
            string way = "Images/Level_Loader/B_Woods";

            arrayElemOfAtlases = Resources.LoadAll<Sprite>(way);
        }
    }
}
