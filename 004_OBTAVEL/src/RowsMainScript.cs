/*
 * Runs the row-choice scene: a transporter drives to the screen centre, then two row strips and
 * two background layers scroll in a loop while a countdown bar drains. A press on a row with goods
 * stores the remaining time and scrolls the strips until that row's point lines up with the
 * transporter, then loads the target scene. An empty bar loads the game-over scene instead. State
 * is shared through MainGameSetting (goods list, saved marks, timer values) and MainDynamicSetting
 * (row flags, chosen row), and buttons reach this object through Inst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;
using OBTAVEL.Audio;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RowsMainScript : MonoBehaviour {
    public static RowsMainScript Inst;
    public Scenes target;
    public Scenes gameover;
    public Animator animTransporter;
    public SpriteRenderer sprActiveButtPlus;
    public SpriteRenderer sprActiveButtMinus;
    public SpriteRenderer sprPlatform;
    public SpriteRenderer sprPlanka;
    public List<Collider2D> collButtonPanel;
    public List<GameObject> objPointsBetweenRows;
    public List<SpriteRenderer> sprStrokes;
    public GameObject objRowsPart1;
    public GameObject objRowsPart2;
    public GameObject objBack1;
    public GameObject objBack2;
    public GameObject objTransporter;
    public GameObject objPointCenter;
    public Image imgTimer;
    public GameObject buttonPanel;


    /// <summary>
    /// True from FirstRunTransporter's start until a row is chosen or the bar empties; Timer does
    /// nothing while it is false.
    /// </summary>
    private bool isTimeBegin;
    private float speedFirst = 3f;
    /// <summary>
    /// Strips scroll at speed and background layers at speedBack, which is half of speed in every
    /// SpeedControl call shown.
    /// </summary>
    private float speed;
    private float speedBack;
    /// <summary>
    /// The forward flag scrolls everything left and the back flag scrolls it right; FixedUpdate
    /// moves nothing when both hold the same value.
    /// </summary>
    private bool isBeginRunBackroudForvard;
    private bool isBeginRunBackroudBack;
    private bool isButtonEnter;
    private Vector3 w_coordPoints;
    private Vector3 w_coordTransp;
    private bool isBeginRunBackTransporter;
    /// <summary>
    /// These one-shot guards keep the arrival step and the centre step from running more than once.
    /// </summary>
    private bool isOnceUpdate;
    private bool isOneTimeForUpdate = true;

    /// <summary>
    /// Speed level from 1 to 5. Its start value of 3 matches what Start sets: 1/0.5 for age 2 and
    /// 3/1.5 for age 5.
    /// </summary>
    int speedContr = 3;
    

    void Awake() {
        Inst = this;
    }
	
	void Start () {
        // взависимости от соотношения сторон смещение кнопок панели кнопок
        switch ((int)(Camera.main.aspect * 100)) {
            // самсунги
            case 200:
                // The aspect ratio is truncated to hundredths, so a 2:1 screen gives 200 and a 4:3
                // screen gives 133; any other ratio leaves the panel in place.
                buttonPanel.transform.localPosition = new Vector3(18.29172f, 55f);
                break;
            //старые айфоны
            case 133:
                buttonPanel.transform.localPosition = new Vector3(18.29172f, -35f);
                break;
            default:

                break;
        }
        sprActiveButtPlus.enabled = false;
        sprActiveButtMinus.enabled = false;
        InvokeRepeating("Timer", 1f, 1f);

        // saveList gets one zero per goods entry only on the first visit; the flag keeps marks
        // from earlier visits when the scene reloads.
        if(MainGameSetting.Inst.isClearSaveList == false) {
            MainGameSetting.Inst.saveList.Clear();

            for(int i = 0; i < MainGameSetting.Inst.globalList.Count; i++) {
                MainGameSetting.Inst.saveList.Add(0);
            }

            MainGameSetting.Inst.isClearSaveList = true;
        }

        // A saved 1 shows the first child of the matching panel image, so saveList, globalList and
        // the panel images must share order and length.
        for (int i = 0; i < MainGameSetting.Inst.globalList.Count; i++) {
            if (MainGameSetting.Inst.saveList[i] == 1) {
                PanelGoods.Inst.imgListPanelGoods[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        // For any age other than 2 or 5, the transporter never starts and speed stays at zero.
        if(BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2) {
            StartCoroutine(FirstRunTransporter(1.7f, 6.5f));
            SpeedControl(1.0f, 0.5f); 
        }

        if(BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5) {
            StartCoroutine(FirstRunTransporter(1.7f, 2.5f));
            SpeedControl(3.0f, 1.5f);
        }

        EnableButtonColl(false);

        // indexTime is 1 divided by the round's full time, so this gives 1 on the first visit and
        // the saved fraction later. For example, with a full time of 180 s and 120 s left, 120 ×
        // 1/180 ≈ 0.67.
        imgTimer.fillAmount = MainGameSetting.Inst.indexTime * MainGameSetting.Inst.timeTimer;
    }

    public float Phrase(string phrase) {
        AudioController.GetGroup(StreamGroup.VOICE).Release();

        var clip = LocalizationManager.GetSound(phrase);
        float time = clip.length;

        AudioController.PlaySound(phrase, StreamGroup.VOICE, 1, false);

        return time;
    }

    

    /// <summary>
    /// Called each second from Start: drains the bar by indexTime and goes to game over when it empties.
    /// </summary>
    void Timer() {
        if (isTimeBegin) {
            // With indexTime at 1/120, a full bar empties after 120 ticks.
            imgTimer.fillAmount = imgTimer.fillAmount - MainGameSetting.Inst.indexTime;

            // The bar is clamped and the countdown stops, and saveList and openButtons are reset
            // before the game-over scene loads.
            if (imgTimer.fillAmount <= 0) {
                imgTimer.fillAmount = 0;
                isTimeBegin = false;
                MainGameSetting.Inst.ClearSaveListAndButtonArray();
                SceneLoader.SwitchToScene(gameover, OBTAVEL.SceneManagement.TransitionMethod.Scene, -1f, LoadSceneMode.Single);
            }
        }
    }

    void EnableButtonColl(bool isEnable) {
        for(int i = 0; i < collButtonPanel.Count; i++) {
            collButtonPanel[i].enabled = isEnable;
        }
    }

    void SpeedControl(float newSpeed, float newSpeedBack) {
        speed = newSpeed;
        speedBack = newSpeedBack;
    }
    
    void Update() {
	}

    void FixedUpdate() {
        /// РАБОЧАЯ ФАЗА
        if (isBeginRunBackroudForvard == true && isBeginRunBackroudBack == false) {
            // Time.deltaTime read inside FixedUpdate returns the fixed step, so each strip moves
            // speed units per second.
            objRowsPart1.transform.Translate(Vector3.left * speed * Time.deltaTime);
            objRowsPart2.transform.Translate(Vector3.left * speed * Time.deltaTime);

            // A strip that passes -25.99 jumps to x 26, behind the other strip, so the two
            // leapfrog into an endless line; the background layers wrap at ±20.7 in the same way.
            if (objRowsPart1.transform.localPosition.x < -25.99) {
                objRowsPart1.transform.position = new Vector3(26.0f, 0.92f, 0);
            }

            if (objRowsPart2.transform.localPosition.x < -25.99) {
                objRowsPart2.transform.position = new Vector3(26.0f, 0.92f, 0);
            }

            objBack1.transform.Translate(Vector3.left * speedBack * Time.deltaTime);
            objBack2.transform.Translate(Vector3.left * speedBack * Time.deltaTime);

            if(objBack1.transform.localPosition.x < -20.7f) {
                objBack1.transform.position = new Vector3(20.7f, 0.07f, 0);
            }

            if (objBack2.transform.localPosition.x < -20.7f) {
                objBack2.transform.position = new Vector3(20.7f, 0.07f, 0);
            }
        }

        /// ФАЗА ВОЗВРАТА
        if (isBeginRunBackroudBack == true && isBeginRunBackroudForvard == false) {
            objRowsPart1.transform.Translate(Vector3.right * speed * Time.deltaTime);
            objRowsPart2.transform.Translate(Vector3.right * speed * Time.deltaTime);

            if (objRowsPart1.transform.localPosition.x > 26f) {
                objRowsPart1.transform.position = new Vector3(-25.99f, 0.92f, 0);
            }

            if (objRowsPart2.transform.localPosition.x > 26f) {
                objRowsPart2.transform.position = new Vector3(-25.99f, 0.92f, 0);
            }

            objBack1.transform.Translate(Vector3.right * speedBack * Time.deltaTime);
            objBack2.transform.Translate(Vector3.right * speedBack * Time.deltaTime);

            if (objBack1.transform.localPosition.x > 20.7f) {
                objBack1.transform.position = new Vector3(-20.7f, 0.07f, 0);
            }

            if (objBack2.transform.localPosition.x > 20.7f) {
                objBack2.transform.position = new Vector3(-20.7f, 0.07f, 0);
            }
        }

        /// ЭТАП НАЧАЛЬНОГО ЗАПУСКА ТРАНСПОРТЕРА И ОСТАНОВКИ НА СЕРЕДИНЕ ЭКРАНА
        if (isBeginRunBackTransporter == true) {
            // The transporter drives right at speedFirst until it reaches the centre point or a
            // row is chosen.
            if (objTransporter.transform.localPosition.x < objPointCenter.transform.localPosition.x && isButtonEnter == false) {
                objTransporter.transform.Translate(Vector3.right * speedFirst * Time.deltaTime);
            }
        }

        // At the centre, the strips start scrolling forward, the buttons unlock and voice line
        // p-13 plays, only once.
        if(objTransporter.transform.localPosition.x >= objPointCenter.transform.localPosition.x && isButtonEnter == false && isOneTimeForUpdate == true) {
            isBeginRunBackroudForvard = true;
            isBeginRunBackroudBack = false;
            EnableButtonColl(true);           

            Phrase("p-13");

            isOneTimeForUpdate = false;
        }

        
        /// ЭТАП ПЕРЕНОСА ТРАНСПОРТЕРА НА ВЫБРАННОЕ ЗНАЧЕНИЕ
        if ( isButtonEnter == true ) {
            // The transporter is not moved in this phase; the scroll direction chosen below closes
            // the gap to the chosen row's point.
            w_coordPoints = objPointsBetweenRows[MainDynamicSetting.Inst.chooseRow].transform.position;          

            w_coordTransp = objTransporter.transform.position;

            // A point more than 0.1 to the right scrolls the strips left at speed 5, and a point
            // more than 0.1 to the left scrolls them right. The "Podemnik" loop starts only if it
            // is not already playing.
            if (w_coordPoints.x > w_coordTransp.x && System.Math.Abs(w_coordPoints.x - w_coordTransp.x) > 0.1f) {
                SpeedControl(5.0f, 2.5f);
                isBeginRunBackroudForvard = true;
                isBeginRunBackroudBack = false;
                animTransporter.SetBool("isForw", true);

                if (AudioControllerBase.IsSoundPlaying("Podemnik") == false) {
                    AudioControllerBase.StopSound("Podemnik");
                    AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
                }
            } else if (w_coordPoints.x < w_coordTransp.x && System.Math.Abs(w_coordPoints.x - w_coordTransp.x) > 0.1f) {
                SpeedControl(5.0f, 2.5f);
                isBeginRunBackroudForvard = false;
                isBeginRunBackroudBack = true;
                animTransporter.SetBool("isForw", false);

                if (AudioControllerBase.IsSoundPlaying("Podemnik") == false) {
                    AudioControllerBase.StopSound("Podemnik");
                    AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
                }
            } else if(System.Math.Abs(w_coordPoints.x - w_coordTransp.x) < 0.1f && isOnceUpdate == false) {

                // Within 0.1, scrolling stops, sprPlatform and sprPlanka hide, the animator enters
                // its rows state and the target scene loads 3 s later.
                isBeginRunBackroudForvard = false;
                isBeginRunBackroudBack = false;
                sprPlatform.enabled = false;
                sprPlanka.enabled = false;
                animTransporter.SetBool("isRows", true);

                StartCoroutine(FinishGoBetweenRows(3.0f));

                isOnceUpdate = true;
            }
        }       
    }
    #region  STEP_BUTTON_SPEED

    /// <summary>
    /// Plays the click unless it is already playing, lights the plus highlight until ButtonMouseUP,
    /// and raises speedContr up to a cap of 5; ButtonSpeedMinus mirrors this with a floor of 1.
    /// </summary>
    public void ButtonSpeedPlus() {

        if(AudioControllerBase.IsSoundPlaying("knopka") == false) {
            AudioController.PlaySound("knopka", StreamGroup.FX, 1f, false); // SOUND KNOPKA
        }
        
        sprActiveButtPlus.enabled = true;    

          
        if (speedContr < 5) {

            speedContr++;
            Speeds();
        }
    }

    public void ButtonSpeedMinus() {
        if (AudioControllerBase.IsSoundPlaying("knopka") == false) {
            AudioController.PlaySound("knopka", StreamGroup.FX, 1f, false); // SOUND KNOPKA
        }

        sprActiveButtMinus.enabled = true;
        
        if (speedContr > 1) {

            speedContr--;
            Speeds();
        }
    }


    

    /// <summary>
    /// Runs on any mouse release over a panel button and hides the first eight strokes, so
    /// sprStrokes needs at least eight entries.
    /// </summary>
    public void ButtonMouseUP() {
        sprActiveButtPlus.enabled = false;
        sprActiveButtMinus.enabled = false;

        for (int i = 0; i < 8; i++) {
            sprStrokes[i].enabled = false;
        }
    }

    /// <summary>
    /// For levels 1 to 5, age 2 gives 0.25, 0.5, 1, 2, 3 and age 5 gives 1, 2, 3, 6, 7, with the
    /// background at half speed; other ages change nothing.
    /// </summary>
    void Speeds() {
        if(BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2) {
            if (speedContr == 1) {
                SpeedControl(0.25f, 0.125f);
            }

            if (speedContr == 2) {
                SpeedControl(0.5f, 0.25f);
            }

            if (speedContr == 3) {
                SpeedControl(1.0f, 0.5f);
            }

            if (speedContr == 4) {
                SpeedControl(2.0f, 1.0f);
            }

            if (speedContr == 5) {
                SpeedControl(3.0f, 1.5f);
            }
        }

        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5) {
            if (speedContr == 1) {
                SpeedControl(1.0f, 0.5f);
            }

            if (speedContr == 2) {
                SpeedControl(2.0f, 1.0f);
            }

            if (speedContr == 3) {
                SpeedControl(3.0f, 1.5f);
            }

            if (speedContr == 4) {
                SpeedControl(6.0f, 3.0f);
            }

            if (speedContr == 5) {
                SpeedControl(7.0f, 3.5f);
            }
        }
    }

    #endregion

    #region  STEP_BUTTONS_ROW
    /// <summary>
    /// openButtons holds 0 for rows given goods by MainGameSetting.RandomCreatingListGoods and 1
    /// otherwise, so this branch handles a row with goods.
    /// </summary>
    void LoadSceneForRow(int row) {
        print("button click = " + row);
        // ЕСЛИ ВЫБРАЛИ НЕ ЗАКРЫТЫЙ
        if (MainDynamicSetting.Inst.openButtons[row] != 1) {
            // The integer Random.Range excludes its upper bound, so each of the five lines has a
            // 1/5 chance.
            int rand = Random.Range(0, 5);

            if(rand == 0) {
                Phrase("p-6");
            } else if(rand == 1) {
                Phrase("p-7");
            } else if(rand == 2) {
                Phrase("p-8");
            } else if (rand == 3) {
                Phrase("p-20");
            } else if (rand == 4) {
                Phrase("p-21");
            }

            // The stroke turns green, the travel phase starts and the countdown stops. The
            // remaining seconds go into timeTimer; for example, a bar at 0.5 with indexTime 1/120
            // stores 60. Setting the row to 1 makes a later press on it refused.
            sprStrokes[row].color = new Color32(109, 255, 110, 255);
            sprStrokes[row].enabled = true;

            MainDynamicSetting.Inst.chooseRow = row;
            isButtonEnter = true;
            isTimeBegin = false;
            MainGameSetting.Inst.timeTimer = imgTimer.fillAmount / MainGameSetting.Inst.indexTime;
            MainDynamicSetting.Inst.openButtons[row] = 1;
            EnableButtonColl(false);
        } else if (MainDynamicSetting.Inst.openButtons[row] != 0) {
            // Since openButtons holds only 0 or 1, this branch handles a 1: the stroke turns red
            // and a refusal line plays at once.
            sprStrokes[row].color = new Color32(255, 45, 45, 255);
            sprStrokes[row].enabled = true;
            StartCoroutine(PhasesNoGoods(0f));
        }
    }

    public IEnumerator PhasesNoGoods(float time) {
        yield return new WaitForSeconds(time);

        int rand = Random.Range(0, 7);

        if (rand == 0) {
            Phrase("p-16");
        } else if (rand == 1) {
            Phrase("p-17");
        } else if (rand == 2) {
            Phrase("p-18");
        } else if (rand == 3) {
            Phrase("p-19");
        } else if (rand == 4) {
            Phrase("p-14");
        } else if (rand == 5) {
            Phrase("p-14");
        } else if (rand == 6) {
            Phrase("p-14");
        }
    }

    public IEnumerator FinishGoBetweenRows(float time) {
        yield return new WaitForSeconds(time);
        SceneLoader.SwitchToScene(target, OBTAVEL.SceneManagement.TransitionMethod.Scene, -1f, LoadSceneMode.Single);
    }
    public void ButtonRow_0() {
        LoadSceneForRow(0);
    }

    public void ButtonRow_1() {        
        LoadSceneForRow(1);
    }

    public void ButtonRow_2() {
        LoadSceneForRow(2);
    }

    public void ButtonRow_3() {
        LoadSceneForRow(3);
    }

    public void ButtonRow_4() {
        LoadSceneForRow(4);
    }

    public void ButtonRow_5() {        
        LoadSceneForRow(5);
    }

    public void ButtonRow_6() {        
        LoadSceneForRow(6);
    }

    public void ButtonRow_7() {
        LoadSceneForRow(7);
    }
    #endregion

    /// <summary>
    /// After time1 seconds, the transporter starts toward the centre, its forward animation runs,
    /// the countdown begins and "Podemnik" loops if it is not already playing.
    /// </summary>
    public IEnumerator FirstRunTransporter(float time1, float time2) {
        yield return new WaitForSeconds(time1);

        isBeginRunBackTransporter = true;
        animTransporter.SetBool("isForw", true);
        isTimeBegin = true;

        if (AudioControllerBase.IsSoundPlaying("Podemnik") == false) {
            AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
        }

        yield return new WaitForSeconds(time2);
        
    }
}
