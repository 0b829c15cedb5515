using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-persistent singleton holding the round's goods list, timer budget and per-good found flags
/// between the warehouse scenes.
/// </summary>
public class MainGameSetting : MonoBehaviour {
    public static MainGameSetting Inst;

    public int globalRows;
    public int glovalGoods;
    public bool isClearSaveList;
    public float timeTimer;
    public float indexTime;

    public List<string> globalList = new List<string>();
    public List<int> saveList = new List<int>();

    private void Awake() {
        if(Inst == null) {
            Inst = this;
            DontDestroyOnLoad(gameObject);
        } else {
            // Only the duplicate component is removed, not its GameObject; the first instance
            // stays in Inst.
            DestroyImmediate(this);
        }
    }
	void Start () {		
	}
	

    /// <summary>
    /// Builds a new round: resets all 8 row buttons to 1, picks goodsCount goods by age, sets the timer and
    /// fills the on-screen goods lines.
    /// </summary>
    public void RandomCreatingListGoods() {
        MainDynamicSetting.Inst.openButtons.Clear();

        for(int i  = 0; i < 8; i++) {            
            MainDynamicSetting.Inst.openButtons.Add(1);
            print("array[" + i + "] =" + MainDynamicSetting.Inst.openButtons[i]);
        }

        globalList.Clear();

        int goodsCount = 0;

        // Age 2 gives 2 or 3 goods with 60 s each, for example goodsCount = 3 gives timeTimer 180.
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2) {
            goodsCount = Random.Range(2, 4);
            timeTimer = goodsCount * 60;
        }

        // Age 5 gives 3 to 5 goods with 30 s each, for example goodsCount = 4 gives timeTimer 120. Any
        // other age leaves goodsCount at 0, so no goods are listed and timeTimer keeps its old value.
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5) {
            goodsCount = Random.Range(3, 6);
            timeTimer = goodsCount * 30;
        }

        // Fraction of the timer bar removed per tick: 1/180 for a 180 s round. Ticking every call
        // empties a full bar in timeTimer calls.
        indexTime = 1 / timeTimer;

        for (int j = 0; j < goodsCount; j++) {
            // цифра строки
            int numRow = Random.Range(0, 8);
            // цифра коробки
            int numGood = Random.Range(0, 8);

            // Maps 0..7 to the even sprite indices 0..14.
            if(numGood == 0) {
                numGood = 0;
            } else if (numGood == 1) {
                numGood = 2;
            } else if(numGood == 2) {
                numGood = 4;
            } else if (numGood == 3) {
                numGood = 6;
            } else if (numGood == 4) {
                numGood = 8;
            } else if (numGood == 5) {
                numGood = 10;
            } else if (numGood == 6) {
                numGood = 12;
            } else if (numGood == 7) {
                numGood = 14;
            }


            string numString = string.Empty;
            
            // Single-digit goods get a trailing space so every entry is 4 characters, "3-6 " or
            // "3-12"; PanelGoods reads s[0], s[2] and s[3] by position.
            if(numGood < 10) {
                numString = numRow + "-" + numGood + " ";
            } else if (numGood > 9 && numGood < 16) {
                numString = numRow + "-" + numGood;
            }
            
            // производим запись в массив конструкции: цифра строки, тире, цифра коробки

            if (!globalList.Contains(numString)) {
                globalList.Add(numString);
                print("RANDOM LISTGOOD[" + goodsCount + "] = " + numString);

                IN_MainScript.Inst.objLinesOfGoods[j].SetActive(true);
                IN_MainScript.Inst.digNumRow = numRow;
                IN_MainScript.Inst.digNumGood = numGood;

                IN_MainScript.Inst.AtlasesOfGoods();
                IN_MainScript.Inst.sprImageOfGoodInLine[j].sprite = IN_MainScript.Inst.arrayElemOfAtlases[numGood];

                // 0 marks the row as holding a listed good; rows left at 1 count as wrong picks.
                MainDynamicSetting.Inst.openButtons[numRow] = 0;
            } else {
                j--;
            }
        }
    }

    /// <summary>
    /// Resets found flags to one 0 per listed good and reopens all 8 rows; called when time runs
    /// out.
    /// </summary>
    public void ClearSaveListAndButtonArray() {
        saveList.Clear();

        for(int i = 0; i < globalList.Count; i++) {
            saveList.Add(0);
        }

        MainDynamicSetting.Inst.openButtons.Clear();

        for (int i = 0; i < 8; i++) {
            MainDynamicSetting.Inst.openButtons.Add(1);
        }
    }

    void Update () {
	}
}
