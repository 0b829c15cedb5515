/*
 * Runs a loading minigame: a transporter with a liftable platform picks goods from a 16-slot,
 * two-shelf rack and carries the right ones to a truck while a timer drains. Start counts how many
 * required goods belong to the current row, then FirstRunTransporter drives the transporter in,
 * unlocks the controls and starts the timer. The panel buttons (ButtonLeft, ButtonRight, ButtonUp,
 * ButtonDown and their release handlers) move the transporter and platform, and ButtonCatch hands
 * the aimed slot to TransporterTopGoodsTake or TransporterDownGoodsTake, which test the pick with
 * ConditionGoods. A correct pick turns isPHASE_2 on, and Update then runs the delivery by itself
 * once the raised platform reaches the truck side; at age setting 2, tapping a good and pressing
 * the truck button replace the manual driving. Both delivery paths end in FinishLevel, which, once
 * enough goods are delivered, stores the remaining time and lets NextScene pick the win scene or
 * the retry scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


public class LoaderMainScript : MonoBehaviour
{
    /// <summary>
    /// Tutorial hooks, raised with a duration in seconds: the two arrow hooks get the length of the
    /// voice clip they accompany, and OnButtonTruckReady gets a fixed 3 seconds from
    /// PhasesYesGoods, so listeners can time their hints.
    /// </summary>
    public Action<float> OnHorizontalArrowExplain;
    public Action<float> OnVerticalArrowExplain;
    public Action<float> OnRedButtonExplain;
    public Action<float> OnButtonTruckReady;
    
    public StorageLV2FingerTutorial storageLV2FingerTutorial;
    /// <summary>
    /// Assigned in Awake, so other scripts reach whichever instance woke last.
    /// </summary>
    public static LoaderMainScript Inst;
    public Scenes target1,target2,gameover;
    public Animator animTransporterLoader,animTruckLoader;
    /// <summary>
    /// Replaced in Awake by ArraysWithPath for rows 0 to 7; indexed by slot number, so it must hold
    /// at least 16 sprites, one per rack slot.
    /// </summary>
    public Sprite[] arrayMainCages = new Sprite[16];

    public int rows;
    /// <summary>
    /// The rack slots in slot order; indices 0 to 7 form the upper shelf and 8 to 15 the lower one,
    /// matching how ButtonUp, ButtonDown and the take methods add or subtract 8. In tap mode a slot
    /// is identified by parsing its object name as an integer.
    /// </summary>
    public List<GameObject> objGoodsButton;
    /// <summary>
    /// Panel colliders; all five are toggled by EnableButtonPanel, while phase 2 re-enables only
    /// the first four, leaving the fifth off while a good is carried.
    /// </summary>
    public List<Collider2D> collButtonPanel;
    /// <summary>
    /// Button highlights as the handlers use them: 0 left, 1 right, 2 up, 3 down, 4 the static
    /// catch-button highlight.
    /// </summary>
    public List<SpriteRenderer> sprActiveBut;
    
    public int chooseGood = 1111;
    /// <summary>
    /// chooseMain is the code of the aimed slot, "row-slot" padded to four characters with a
    /// trailing space for one-digit slots (row 3, slot 5 gives "3-5 "; slot 12 gives "3-12"),
    /// matching the entries in globalList; chooseMainPara holds the paired neighbour built by Pars.
    /// </summary>
    public string chooseMain = string.Empty, chooseMainPara = string.Empty;
    /// <summary>
    /// Index of the rack slot nearest the transporter; Update overwrites it every frame and
    /// ButtonCatch refreshes it before use.
    /// </summary>
    private int rowPosX = 5;
    /// <summary>
    /// Slot the platform is aimed at; 21 means none, the platform sits at its resting height. It
    /// starts at 21 and is reset to 21 after each phase-2 delivery.
    /// </summary>
    private int godPosY = 21;
    public GameObject objButtonPanel, objTransporter,objPlatforma,objPlanka,objGoodOfPlatform,objPointCar,objPointStart,objCamera,uiCamera,objAnimRedButton,objTrukSpine,objButtonTruck,objButAnimTruck;
    /// <summary>
    /// Checked by Update and by ButtonLeft/ButtonRight before moving; the release handlers set it
    /// back to true.
    /// </summary>
    private bool _shouldMove = true;
    private bool isGoToTruck = false;
    /// <summary>
    /// Resting heights of platform and plank and the camera's starting x, captured in Start; every
    /// return-to-rest and camera-home tween targets these values.
    /// </summary>
    private float platformY,plankaY,currenPosCameraX;
    public List<string> goodsHereList = new List<string>();
    /// <summary>
    /// Required goods in this row, counted once in Start; FinishLevel compares it with
    /// howMuchGoodsChosed, which rises by one per delivery.
    /// </summary>
    private int howMuchGoodsHere=0;
    private int howMuchGoodsChosed = 0;
    /// <summary>
    /// While true, ButtonCatch ignores presses and ButtonUp/ButtonDown skip their lift animation
    /// state; cleared when a platform move completes or a move button is released.
    /// </summary>
    private bool isMoveTransporter;
    private bool isMOvePlatform;
    private bool isTRStartPos = true;
    /// <summary>
    /// Keeps tap handling in Update off until the opening drive-in has finished.
    /// </summary>
    private bool activateButtonsFor2Plus = false;
    /// <summary>
    /// Timer drains only while this is true; FirstRunTransporter sets it, and Timer and FinishLevel
    /// clear it.
    /// </summary>
    private bool isTimeBegin = false;
    public Image imgTimer;
    public SpriteRenderer sprButActiveTruck;
    
    /// <summary>
    /// True from a correct pick until Update's delivery returns home; while set, the arrow buttons
    /// and ButtonUp/ButtonDown use their carrying behaviour and ButtonCatch does nothing.
    /// </summary>
    public bool isPHASE_2 = false; 
    private int TR_MoveX_PH2 = 0;
    private int PL_MoveY_PH2 = 0;
    /// <summary>
    /// Set when Update starts the truck delivery so later frames do not start it again; also makes
    /// ButtonLeftUp leave the transporter state alone meanwhile.
    /// </summary>
    private bool _isMovingGoodInTruck;
    /// <summary>
    /// Platform and plank heights in phase 2, captured when the picked good has been lowered;
    /// ButtonUp adds 1.5 and 0.6 to them and ButtonDown takes the same amounts away.
    /// </summary>
    private float posPlatform = 0;
    private float posPlanka = 0;
    /// <summary>
    /// True during ButtonTruck's automatic drive; Update stops its camera-follow tweens while it is
    /// set.
    /// </summary>
    private bool isAutoLoader;
    private GameObject previousGood;
    /// <summary>
    /// Held-button flags set by ButtonLeft/ButtonRight and cleared by their release handlers;
    /// Update slides the transporter each frame while one is set.
    /// </summary>
    private bool _moveLeft;
    private bool _moveRight;
    /// <summary>
    /// Whether the platform is raised in phase 2; the truck delivery in Update only starts when it
    /// is true, and the take methods clear it.
    /// </summary>
    private bool PHASE_2_Transporter_Up;
    

    
    private void Awake()
    {
        Inst = this;
        // Runs in Awake so the row's sprites are loaded before Start assigns arrayMainCages[0] to
        // the platform good.
        ArraysWithPath();
    }

    
    
    private void Start()
    {
        isAutoLoader = false;
        // First tick after one second and then every second, but nothing drains until isTimeBegin
        // is set after the drive-in.
        InvokeRepeating("Timer", 1f, 1f);

        // Age 2 shows the truck button but keeps it unclickable; a correct tapped pick enables its
        // collider later.
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2)
        {
            Phrase("p-15");
            objButtonTruck.SetActive(true);
            objButtonTruck.GetComponent<Collider2D>().enabled = false;
            objButAnimTruck.SetActive(false);
            sprButActiveTruck.enabled = false;
        }
        
        // Age 5 tutorial: plays p-22, then half a second after it ends p-134, raising each arrow
        // hook with the matching length; the panel is shown with its colliders off until
        // FirstRunTransporter enables them.
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5)
        {
            float clipLength = Phrase("p-22") + 0.5f;
            OnHorizontalArrowExplain?.Invoke(clipLength);
            DOVirtual.DelayedCall(clipLength, () =>
            {
                clipLength = Phrase("p-134");
                OnVerticalArrowExplain?.Invoke(clipLength);
                
            });
            
            
            objButtonPanel.SetActive(true);
            EnableButtonPanel(false);
            objButtonTruck.SetActive(false);
        }


        if (MainGameSetting.Inst.globalList.Count == 0)
        {
            for (int k = 0; k < MainGameSetting.Inst.globalList.Count; k++)
            {
                PanelGoods.Inst.imgListPanelGoods[k].transform.GetChild(0).gameObject.SetActive(false);
                
            }
        }
        
        // Starts with all five button highlights off.
        for (int a = 0; a < 5; a++)
        {
            sprActiveBut[a].enabled = false;
            
        }
        

        // Each globalList entry starts with a one-digit row number, so "3-5 " counts toward
        // howMuchGoodsHere when chooseRow is 3; int.Parse throws if that first character is not a
        // digit.
        for (int a = 0; a < MainGameSetting.Inst.globalList.Count; a++)
        {
            string s = MainGameSetting.Inst.globalList[a];
            char c = s[0];
            int goodRow = int.Parse(c.ToString());
            if (goodRow == MainDynamicSetting.Inst.chooseRow)
            {
                howMuchGoodsHere++;
                print("MuchGoodsHere= "+howMuchGoodsHere);
            }
            
        }
        // Rack slots stay untappable until FirstRunTransporter decides, by age setting, whether to
        // open them.
        EnambleButtonGoods(false);
        
        // Rest values must be read here, before FirstRunTransporter or any button starts a tween
        // on these objects.
        currenPosCameraX = objCamera.transform.localPosition.x;
        platformY = objPlatforma.transform.localPosition.y;
        plankaY = objPlanka.transform.localPosition.y;
        objGoodOfPlatform.SetActive(false);
        // The good riding on the platform starts hidden; every pick swaps in the sprite of the
        // slot it came from.
        objGoodOfPlatform.GetComponent<SpriteRenderer>().sprite = arrayMainCages[0];
        // Started by name so the coroutine receives 0.5 as its delay.
        StartCoroutine("FirstRunTransporter", 0.5f);

        
        // Restores ticks for goods collected earlier according to saveList; saveList is read at
        // the same index as globalList, so it must be at least as long.
        for (int a = 0; a < MainGameSetting.Inst.globalList.Count; a++)
        {
            if (MainGameSetting.Inst.saveList[a] == 1)
            {
                PanelGoods.Inst.imgListPanelGoods[a].transform.GetChild(0).gameObject.SetActive(true);
                GameObject tick = PanelGoods.Inst.imgListPanelGoods[a].transform.GetChild(0).gameObject;
                tick.SetActive(true);
            }

        }
        // indexTime is what Timer drains each second and timeTimer is a count of seconds:
        // indexTime 0.01 and timeTimer 60 give a fill of 0.6 that empties in 60 ticks. FinishLevel
        // converts the remainder back into timeTimer.
        imgTimer.fillAmount = MainGameSetting.Inst.indexTime * MainGameSetting.Inst.timeTimer;
    }


    /// <summary>
    /// Called each second: drains the bar by indexTime and sends the player to game over when it empties.
    /// </summary>
    void Timer()
    {
        if (isTimeBegin)
        {
            
            imgTimer.fillAmount -= MainGameSetting.Inst.indexTime;
            if (imgTimer.fillAmount <= 0)
            {
                imgTimer.fillAmount = 0;
                isTimeBegin = false;
                // Collected progress is cleared before leaving for the game-over scene.
                MainGameSetting.Inst.ClearSaveListAndButtonArray();
                SceneLoader.SwitchToScene(gameover);
            }
        }
    }
    /// <summary>
    /// Stops whatever voice line is playing, plays the localized clip for the key and returns that
    /// clip's length in seconds, so callers can chain the next step with
    /// DOVirtual.DelayedCall(Phrase(...), ...).
    /// </summary>
    public  float Phrase(string phrase)
    {
        AudioController.GetGroup(StreamGroup.VOICE).Release();
        AudioClip sound =  LocalizationManager.GetSound(phrase);
        float duration = sound.length;
        AudioController.PlaySound(phrase, StreamGroup.VOICE);
        return duration;
    }
    /// <summary>
    /// Turns the colliders of the first 16 rack slots on or off; these colliders are what
    /// CheckPoint hits in tap mode.
    /// </summary>
    private void EnambleButtonGoods(bool isEnable)
    {
        for (int a = 0; a < 16; a++)
        {
            objGoodsButton[a].GetComponent<Collider2D>().enabled = isEnable;
        }
    }
    private void Update()
    {
        
        // Holding left slides the transporter at 3 units per second until x reaches -11; the limit
        // is tested before each step, so the last frame can carry it slightly past.
        if (_moveLeft)
        {
            if (objTransporter.transform.position.x >= -11f && _shouldMove)
            {
                objTransporter.transform.Translate(-3 * Time.deltaTime, 0, 0);
            }
        }

        // Same for the right, stopping at x 8.
        if (_moveRight)
        {
            if (objTransporter.transform.position.x <= 8f && _shouldMove)
            {
                objTransporter.transform.Translate(+3 * Time.deltaTime, 0, 0);
            }
        }
        
        
        // Nearest slot is refreshed every frame; ButtonUp and ButtonLeft/ButtonRight read rowPosX.
        GameObject closestGood = GetClosestGoodsPosition();
        rowPosX = objGoodsButton.IndexOf(closestGood); 
        // Camera follow: once the transporter is right of x 5, both cameras pan to local x 5,
        // otherwise back to their start; a new half-second tween is started every frame while not
        // in auto-loader mode.
        if ((objTransporter.transform.position.x <= 5f) && (!isAutoLoader))
        {
            objCamera.transform.DOLocalMoveX(currenPosCameraX, 0.5f);
            uiCamera.transform.DOLocalMoveX(currenPosCameraX, 0.5f);
        }
        else if ((objTransporter.transform.position.x > 5f) && (!isAutoLoader))
        {
            objCamera.transform.DOLocalMoveX(5f, 0.5f);
            uiCamera.transform.DOLocalMoveX(5f, 0.5f);
        }

        // Phase-2 delivery starts by itself when the carried good is raised and the transporter
        // has reached x -9 or less; the flag set first keeps later frames from starting it again.
        if (objTransporter.transform.position.x <= -9f && PHASE_2_Transporter_Up && isPHASE_2 && !_isMovingGoodInTruck)
        {
            _isMovingGoodInTruck = true;
            // Panel is disabled so no button press can interfere with the scripted sequence.
            EnableButtonPanel(false);
            animTransporterLoader.SetInteger("animTR",2);
            sprActiveBut[4].enabled = false;
            sprActiveBut[0].enabled = true;
            isMoveTransporter = true;
            float addX = 2.7f;
            if (!AudioControllerBase.IsSoundPlaying("Podemnik"))
            {
                AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
            }
            // First leg: drive to 2.7 left of slot 0 over two seconds.
            objTransporter.transform.DOLocalMoveX(objGoodsButton[0].transform.localPosition.x - addX, 2f).OnComplete(() =>
            {
                animTransporterLoader.SetInteger("animTR",1);
                AudioControllerBase.StopSound("Podemnik");
                
                DOVirtual.DelayedCall(1f, () =>
                {
                    // Truck moves back 0.8, the same distance the take methods moved it forward.
                    objTrukSpine.transform.DOLocalMoveX(
                        objTrukSpine.transform.localPosition.x - 0.8f, 2f).OnComplete(() =>
                    {
                        
                    });
                    
                    // Home position is 6 left of the start point, the same target
                    // FirstRunTransporter and the return paths use.
                    float posX = objPointStart.transform.localPosition.x - 6f; 
                    objGoodOfPlatform.SetActive(false);
                    
                    
                    
                    objPlatforma.transform.DOLocalMoveY(platformY,2f);
                    objPlanka.transform.DOLocalMoveY(plankaY,2f);
                    animTransporterLoader.SetInteger("animTR",3);
                    objCamera.transform.DOLocalMoveX(currenPosCameraX,2f);
                    
                    if (!AudioControllerBase.IsSoundPlaying("Podemnik"))
                    {
                        AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
                    }
                    // On arriving home every phase-2 value is reset and godPosY returns to 21, so
                    // the next pick begins from rest, then the delivery is counted.
                    objTransporter.transform.DOLocalMoveX(posX,2f).OnComplete(() =>
                    {
                        _isMovingGoodInTruck = false;
                        isPHASE_2 = false;
                        animTransporterLoader.SetInteger("animTR",1);
                        EnableButtonPanel(true);
                        godPosY = 21;
                        _platformMovedToTop = false;
                        _platformMovedToBottom = false;
                        
                        posPlatform = 0;
                            
                        posPlanka = 0;
           
                           
                            
                        TR_MoveX_PH2 = 0;
                        PL_MoveY_PH2 = 0;
                        
                        FinishLevel();
                        AudioControllerBase.StopSound("Podemnik");
                    });
                    
                    
                });
            });

        }
            
        // Tap mode for age 2: a pointer release picks a slot directly, but only after the opening
        // drive-in.
        if (Input.GetMouseButtonUp(0) && BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2 && activateButtonsFor2Plus)
        {
            // CheckPoint returns the object under the pointer; its name is parsed as the slot
            // index, and a non-numeric name leaves result at 0.
            var tappedGood = CheckPoint();
            if (tappedGood != null)
            {
                EnambleButtonGoods(false);
                
                bool succses = Int32.TryParse(tappedGood.name,out var result);
         
                float addX = 0.7f;
                chooseGood = result;
                // Same four-character code format as elsewhere: slot 4 of row 2 gives "2-4 ", slot
                // 12 gives "2-12".
                if (chooseGood < 10)
                {
                    chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + chooseGood + " ";
                }
                else if (chooseGood > 9)
                {
                    chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + chooseGood;
                }
                // For every slot except 5 and 13 the transporter drives to 0.7 left of the tapped
                // good; for those two it stays where it is and only changes animation.
                if (result != 5 && result != 13)
                {
                    isTRStartPos = false;
                    print("result = " + result);
                    animTransporterLoader.SetInteger("animTR",2);
                    if (!AudioControllerBase.IsSoundPlaying("Podemnik"))
                    {
                        AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
                    }
                    
                    objTransporter.transform.DOLocalMoveX(tappedGood.transform.localPosition.x - addX, 2f).OnComplete(() =>
                    {
                         animTransporterLoader.SetInteger("animTR",1);
                         AudioControllerBase.StopSound("Podemnik");
                        
                    });
                }
                else
                {
                    animTransporterLoader.SetInteger("animTR",6);
                }
                
                
                
                

                // Upper shelf (slots 0 to 7): platform rises to 1.1 below the good and plank to 2
                // below; the good then moves onto the platform and both return to rest before the
                // pick is checked.
                if (result < 8)
                {
                    objPlanka.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 2f, 2f);
                    AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
                
                    objPlatforma.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 1.1f, 2f).OnComplete(
                        () =>
                        {
                            AudioControllerBase.StopSound("Kran");
                            AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
                            animTransporterLoader.SetInteger("animTR",6);
                            objGoodsButton[result].SetActive(false);
                            objGoodOfPlatform.SetActive(true);
                            objGoodOfPlatform.GetComponent<SpriteRenderer>().sprite = arrayMainCages[result];
                            objPlanka.transform.DOLocalMoveY(plankaY,2f);
            
                            objPlatforma.transform.DOLocalMoveY(platformY,2f).OnComplete(() =>
                            {
                                AudioControllerBase.StopSound("Kran");
                                // A match is recorded by ConditionGoods; the truck backs up one
                                // unit, and 2.3 seconds later the truck button becomes clickable
                                // so ButtonTruck can finish the delivery.
                                if (ConditionGoods())
                                {
                                    StartCoroutine(PhasesYesGoods(1));
                                    animTransporterLoader.SetInteger("animTR",7);
                                    animTruckLoader.SetInteger("animTruck",2);
                                    AudioController.PlaySound("Gryzovaya machina", StreamGroup.FX, 1f, true);
                                    AudioController.PlaySound("Pikaet zadnii xod", StreamGroup.FX, 1f, true);
                                    objTrukSpine.transform.DOLocalMoveX(objTrukSpine.transform.localPosition.x + 1f, 2f).OnComplete(() =>
                                    {
                                        animTruckLoader.SetInteger("animTruck",0);
                                        AudioControllerBase.StopSound("Gryzovaya machina");
                                        AudioControllerBase.StopSound("Pikaet zadnii xod");
                                    });
                                    // Tagged with id 5 so it can be addressed through DOTween by
                                    // id.
                                    DOVirtual.DelayedCall(2.3f, () =>
                                    {
                                        
                                        animTransporterLoader.SetInteger("animTR",1);
                                        objButAnimTruck.SetActive(true);
                                        objButtonTruck.GetComponent<Collider2D>().enabled = true;
                                    }).id = 5;

                                }
                            

                                else
                                {
                                    // Wrong pick: after 2.3 seconds the platform goes back up to
                                    // the slot, the good returns to it, and on the way down the
                                    // slots reopen for tapping.
                                    StartCoroutine(PhasesNoGoods(1));
                                    animTransporterLoader.SetInteger("animTR",8);

                                    DOVirtual.DelayedCall(2.3f, () =>
                                    {
                                        AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
                                        animTransporterLoader.SetInteger("animTR",6);
                                        objPlanka.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 2f, 2f);
                                        objPlatforma.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 1.1f, 2f).OnComplete(
                                            () =>
                                            {
                                                AudioControllerBase.StopSound("Kran");
                                                AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
                                                animTransporterLoader.SetInteger("animTR",6);
                                                objGoodOfPlatform.SetActive(false);
                                                objGoodsButton[result].SetActive(true);
                                                // Slots other than 7 and 15 reopen the rack as soon
                                                // as the platform is back at rest.
                                                if (result != 7 && result != 15)
                                                {
                                                    objPlanka.transform.DOLocalMoveY(plankaY,2f);
                                                    objPlatforma.transform.DOLocalMoveY(platformY,2f).OnComplete(() =>
                                                    {
                                                        animTransporterLoader.SetInteger("animTR",1);
                                                        AudioControllerBase.StopSound("Kran");
                            
                            
                                                        EnambleButtonGoods(true);
                            
                                                    });
                                                }
                            
                                                // Slots 7 and 15 also send the transporter and
                                                // camera home over four seconds, and the rack
                                                // reopens only when the transporter arrives.
                                                if (result == 7 || result == 15)
                                                {
                                                    objPlanka.transform.DOLocalMoveY(plankaY,2f);
                                                    objPlatforma.transform.DOLocalMoveY(platformY,2f);
                                                    animTransporterLoader.SetInteger("animTR",2);
                                                    objCamera.transform.DOLocalMoveX(currenPosCameraX, 4);
                                                    AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
                                                    objTransporter.transform.DOLocalMoveX(objPointStart.transform.localPosition.x - 6f, 4).OnComplete(() =>
                                                    {
                                                        EnambleButtonGoods(true);
                                                        animTransporterLoader.SetInteger("animTR",1);
                                                        AudioControllerBase.StopSound("Kran");
                                                        AudioControllerBase.StopSound("Podemnik");
                                                    });
                                                }

                                                
                                            }
                                        );
                                    });
                                    
                                }
                                
                                
                                
                                
                            }
                        );
                    }
                );
                
                }
                
                // Lower shelf (slots 8 to 15): same sequence with offsets of 1.16 for the platform
                // and 1.8 for the plank.
                if (result > 7)
                {
                    AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
                    AudioController.PlaySound("Kran", StreamGroup.FX, 1f, true);
                    objPlanka.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 1.8f, 2f);
                    objPlatforma.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 1.16f, 2f).OnComplete(
                        () =>
                        {
                            animTransporterLoader.SetInteger("animTR",6);
                            AudioControllerBase.StopSound("Podemnik");
                            objGoodsButton[result].SetActive(false);
                            objGoodOfPlatform.SetActive(true);
                            objGoodOfPlatform.GetComponent<SpriteRenderer>().sprite = arrayMainCages[result];
                            objPlanka.transform.DOLocalMoveY(plankaY,2f);
                            
                            objPlatforma.transform.DOLocalMoveY(platformY,2f).OnComplete(() =>
                            {
                                AudioControllerBase.StopSound("Kran");
                                if (ConditionGoods())
                                {
                                    StartCoroutine(PhasesYesGoods(1));
                                    animTransporterLoader.SetInteger("animTR",7);
                                    animTruckLoader.SetInteger("animTruck",2);
                                    AudioController.PlaySound("Gryzovaya machina", StreamGroup.FX, 1f, true);
                                    AudioController.PlaySound("Pikaet zadnii xod", StreamGroup.FX, 1f, true);
                                    objTrukSpine.transform.DOLocalMoveX(objTrukSpine.transform.localPosition.x + 1f, 2f).OnComplete(() =>
                                    {
                                        AudioControllerBase.StopSound("Gryzovaya machina");
                                        AudioControllerBase.StopSound("Pikaet zadnii xod");
                                        animTruckLoader.SetInteger("animTruck",0);
                                    });
                                    DOVirtual.DelayedCall(2.3f, () =>
                                    {
                                        animTransporterLoader.SetInteger("animTR",1);
                                        objButAnimTruck.SetActive(true);
                                        objButtonTruck.GetComponent<Collider2D>().enabled = true;
                                    });
                                }
                                else
                                {
                                    StartCoroutine(PhasesNoGoods(1));
                                    AudioControllerBase.StopSound("Kran");
                                    animTransporterLoader.SetInteger("animTR",8);

                                    // The retry for the lower shelf waits two seconds instead of
                                    // 2.3.
                                    DOVirtual.DelayedCall(2f, () =>
                                    {
                                        AudioController.PlaySound("Kran", StreamGroup.FX, 1f, true);
                                        animTransporterLoader.SetInteger("animTR",6);
                                        objPlanka.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 1.8f, 2f);
                                        objPlatforma.transform.DOLocalMoveY(tappedGood.transform.localPosition.y - 1.16f, 2f).OnComplete(
                                            () =>
                                            {
                                                animTransporterLoader.SetInteger("animTR",6);
                                                objGoodOfPlatform.SetActive(false);
                                                objGoodsButton[result].SetActive(true);
                            
                                                if (result != 7 && result != 15)
                                                {
                                                    objPlanka.transform.DOLocalMoveY(plankaY,2f);
                                                    objPlatforma.transform.DOLocalMoveY(platformY,2f).OnComplete(() =>
                                                    {
                                                        AudioControllerBase.StopSound("Kran");
                                                        animTransporterLoader.SetInteger("animTR",1);
                                                        EnambleButtonGoods(true);
                                                    });
                                
                                                }
                            
                            
                                                if (result == 7 || result == 15)
                                                {
                                                    AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
                                                    objPlanka.transform.DOLocalMoveY(plankaY,2f);
                                                    objPlatforma.transform.DOLocalMoveY(platformY,2f);
                                                    animTransporterLoader.SetInteger("animTR",2);
                                                    objCamera.transform.DOLocalMoveX(currenPosCameraX, 4);
                                                    objTransporter.transform.DOLocalMoveX(objPointStart.transform.localPosition.x - 6f, 4).OnComplete(() =>
                                                    {
                                                        EnambleButtonGoods(true);
                                                        animTransporterLoader.SetInteger("animTR",1);
                                                        AudioControllerBase.StopSound("Kran");
                                                        AudioControllerBase.StopSound("Podemnik");
                                                    });
                                                }

                                            }
                                        );
                                    });
                                }
                            });

                        }
                    );
                    
                }
            }
        }
    
    
    }

    /// <summary>
    /// After the delay, one of four wrong-pick lines plays; integer Random.Range excludes its upper
    /// bound, so rand is 0 to 3.
    /// </summary>
    public IEnumerator PhasesNoGoods(float time)
    {
        yield return new WaitForSeconds(time);
        int rand = UnityEngine.Random.Range(0, 4);
        if (rand == 0)
        {
            Phrase("p-16");
        }
        else if (rand == 1)
        {
            Phrase("p-17");
        }
        else if (rand == 2)
        {
            Phrase("p-18");
        }
        else if (rand == 3)
        {
            Phrase("p-19");
        }
    }

    /// <summary>
    /// Only at age 5: plays p-135 and, half a second after it ends, p-134.
    /// </summary>
    private void ChoisePhraseToTrack()
    {
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5)
        {
            float clip = Phrase("p-135") + .5f;
            DOVirtual.DelayedCall(clip,()=>
            {
                Phrase("p-134");
            });
        }
    }

    /// <summary>
    /// A random praise line (rand 0 to 4) plays, p-23 follows when it ends, then
    /// ChoisePhraseToTrack; OnButtonTruckReady fires as soon as the chain is scheduled, not after
    /// it finishes.
    /// </summary>
    public IEnumerator PhasesYesGoods(float time)
    {
        yield return new WaitForSeconds(time);
        int rand = UnityEngine.Random.Range(0, 5);
        if (rand == 0)
        {
           
           DOVirtual.DelayedCall(Phrase("p-6"), () =>
           {
               float clip = Phrase("p-23");
               DOVirtual.DelayedCall(clip,()=>
               {
                   ChoisePhraseToTrack();
                   
               });
               
           });
        }
        else if (rand == 1)
        {
            DOVirtual.DelayedCall(Phrase("p-7"), () =>
            {
                DOVirtual.DelayedCall(Phrase("p-23"),()=>
                {
                    ChoisePhraseToTrack();
                });
            });
        }
        else if (rand == 2)
        {
            DOVirtual.DelayedCall(Phrase("p-8"), () =>
            {
                DOVirtual.DelayedCall(Phrase("p-23"),()=>
                {
                  ChoisePhraseToTrack();
                });
            });
        }
        else if (rand == 3)
        {
            DOVirtual.DelayedCall(Phrase("p-20"), () =>
            {
                DOVirtual.DelayedCall(Phrase("p-23"),()=>
                {
                    ChoisePhraseToTrack();
                });
            });
        }
        else if (rand == 4)
        {
            DOVirtual.DelayedCall(Phrase("p-21"), () =>
            {
                DOVirtual.DelayedCall(Phrase("p-23"),()=>
                {
                    ChoisePhraseToTrack();
                });
            });
        }
        
        OnButtonTruckReady?.Invoke(3f);
    }

    /// <summary>
    /// One of three win lines plays at random; when it ends, collected progress is cleared and
    /// target2 is loaded.
    /// </summary>
    public IEnumerator PhasesWin(float time)
    {
        yield return new WaitForSeconds(time);
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            DOVirtual.DelayedCall(Phrase("p-26"), () =>
            {
                
                MainGameSetting.Inst.ClearSaveListAndButtonArray();
                SceneLoader.SwitchToScene(target2);
            });
            
        }
        else if (rand == 1)
        {
            DOVirtual.DelayedCall(Phrase("p-27"), () =>
            {
                MainGameSetting.Inst.ClearSaveListAndButtonArray();
                SceneLoader.SwitchToScene(target2);
            });
        }
        else if (rand == 2)
        {
            DOVirtual.DelayedCall(Phrase("p-28"), () =>
            {
              
                MainGameSetting.Inst.ClearSaveListAndButtonArray();
                SceneLoader.SwitchToScene(target2);
            });
        }
    }


    /// <summary>
    /// Linear scan over every slot; it compares each slot's local position with the transporter's
    /// world position, keeps the earlier slot on a tie and returns null only for an empty list.
    /// </summary>
    GameObject GetClosestGoodsPosition() {
        Vector3 currentPosition = objTransporter.transform.position;
        float minDist = float.MaxValue;
        GameObject tMin = null;

        foreach (GameObject objGoods in objGoodsButton) {
      
            if (minDist > Vector3.Distance(objGoods.transform.localPosition, currentPosition)) {
                minDist = Vector3.Distance(objGoods.transform.localPosition, currentPosition);
                tMin = objGoods;
            }
        
        }
        return tMin;
    }
    
        
    /// <summary>
    /// Releasing left stops the slide; unless a delivery is running, it rechecks the catch button
    /// for the aimed slot, clears the moving flag, sets the idle animation and stops the lift
    /// sound.
    /// </summary>
    public void ButtonLeftUp()
    {
        _shouldMove = true;
        _moveLeft = false;
        if (_isMovingGoodInTruck)
        {
        }
        else
        {
            RedButtonActivate();
            isMoveTransporter = false;
            animTransporterLoader.SetInteger("animTR",1);
            AudioControllerBase.StopSound("Podemnik");
        }
        
    }

    /// <summary>
    /// Releasing right does the same, with no check for a running delivery.
    /// </summary>
    public void ButtonRightUp()
    {
        _shouldMove = true;
        _moveRight = false;
        RedButtonActivate();
        isMoveTransporter = false;
        animTransporterLoader.SetInteger("animTR",1);
        AudioControllerBase.StopSound("Podemnik");
    }

    /// <summary>
    /// In phase 1 the tween kill (ids 1 and 2), the moving flag and the left highlight apply only
    /// when there is a column to the left: the aimed slot is not 0 or 8, or at rest the nearest
    /// slot index is above 0; the slide flag is set either way.
    /// </summary>
    public void ButtonLeft()
    {
        animTransporterLoader.SetInteger("animTR",2);

        if (!isPHASE_2)
        {
            if (!_shouldMove) return;
            if (godPosY != 21 && godPosY != 0 && godPosY != 8)
            {
                
                DOTween.Kill(1);
                DOTween.Kill(2);
                isMoveTransporter = true;
                objAnimRedButton.SetActive(false);
                sprActiveBut[4].enabled = false;
                sprActiveBut[0].enabled = true;
            }

            if (godPosY == 21 && rowPosX > 0)
            {
                DOTween.Kill(1);
                DOTween.Kill(2);
                isMoveTransporter = true;
                objAnimRedButton.SetActive(false);
                sprActiveBut[4].enabled = false;
                sprActiveBut[0].enabled = true;
            }
            if (!AudioControllerBase.IsSoundPlaying("Podemnik"))
            {
                AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
            }
            _moveLeft = true;
        }
        
        else
        {
            // Phase 2 counts left presses in TR_MoveX_PH2; the sliding itself still comes from
            // Update through _moveLeft.
            TR_MoveX_PH2--;
            animTransporterLoader.SetInteger("animTR",2);

            sprActiveBut[4].enabled = false;
            sprActiveBut[0].enabled = true;
            isMoveTransporter = true;
            float addX = 0.7f;
            if (!AudioControllerBase.IsSoundPlaying("Podemnik"))
            {
                AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
            }
            

            _moveLeft = true;
        }
        
        
    }
    
    /// <summary>
    /// Mirror of ButtonLeft: slots 7 and 15 form the right column, and at rest the nearest slot
    /// index must be below 8.
    /// </summary>
    public void ButtonRight()
    {
        animTransporterLoader.SetInteger("animTR",3);


        if (!isPHASE_2)
        {
            if (!_shouldMove) return;

            if (godPosY != 21 && godPosY != 7 && godPosY != 15)
            {
                DOTween.Kill(2);
                DOTween.Kill(1);
                isMoveTransporter = true;
                objAnimRedButton.SetActive(false);
                sprActiveBut[4].enabled = false;
                sprActiveBut[1].enabled = true;
            }

            if (godPosY == 21 && rowPosX < 8)
            {
                DOTween.Kill(2);
                DOTween.Kill(1);
                isMoveTransporter = true;
                objAnimRedButton.SetActive(false);
                sprActiveBut[4].enabled = false;
                sprActiveBut[1].enabled = true;
            }

            // Caps rowPosX at 7, though Update recomputes it on the next frame.
            if (rowPosX >= 7)
            {
                rowPosX = 7;
            }
            if (!AudioControllerBase.IsSoundPlaying("Podemnik"))
            {
                AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
            }

            _moveRight = true;
        }
        else
        {
            sprActiveBut[4].enabled = false;
            sprActiveBut[1].enabled = true;
            if (!AudioControllerBase.IsSoundPlaying("Podemnik"))
            {
                AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
            }

            _moveRight = true;
        }

        // The right highlight is shown in both phases.
        sprActiveBut[1].enabled = true;
    }
    
    /// <summary>
    /// Phase 1 from rest aims at the lower-shelf slot in the nearest column (rowPosX 3 or 11 gives
    /// 11); from the lower shelf it moves up 8 (11 becomes 3); on the upper shelf it re-targets the
    /// same slot. The platform then moves to the aimed slot.
    /// </summary>
    public void ButtonUp()
    {
        if (!isMoveTransporter)
        {
            animTransporterLoader.SetInteger("animTR",6);
        }
      


        if (!isPHASE_2)
        {
            if (godPosY == 21)
            {
                godPosY = rowPosX % 8 + 8;
                sprActiveBut[2].enabled = true;
            } 
            else if (godPosY > 7 && godPosY != 21)
            {
                godPosY -= 8;
                objAnimRedButton.SetActive(false);
                sprActiveBut[4].enabled = false;
                isMoveTransporter = true;
                sprActiveBut[2].enabled = true;
            }
            
            if (godPosY < 8)
            {
                PlatformMoveTop();
            }
            
            if (godPosY > 7)
            {
                PlatformMoveDown();
            }
        }
     
    
        else
        {
            // Phase 2 raises the platform once by 1.5 and the plank by 0.6; further presses are
            // ignored until ButtonDown lowers it again.
            if (!PHASE_2_Transporter_Up)
            {
                PHASE_2_Transporter_Up = true;
                float addY = 1.5f;
                posPlatform += addY;
                posPlanka += 0.6f;
                if (!AudioControllerBase.IsSoundPlaying("Kran"))
                {
                    AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
                }

                objPlanka.transform.DOLocalMoveY(posPlanka, 2);
                objPlatforma.transform.DOLocalMoveY(posPlatform, 2).OnComplete(() =>
                {
                    AudioControllerBase.StopSound("Kran");
                    if (!_moveLeft && !_moveRight)
                    {
                        animTransporterLoader.SetInteger("animTR",1);
                    }

                });
            }
        }
    }
    
    /// <summary>
    /// Phase 1 from the upper shelf adds 8 to reach the slot below; on the lower shelf it
    /// re-targets the same slot; at rest (21) no branch matches and nothing moves.
    /// </summary>
    public void ButtonDown()
    {
        if (!isMoveTransporter)
        {
            animTransporterLoader.SetInteger("animTR",6);
        }
        
        if (!isPHASE_2)
        {
            if (godPosY < 8 && godPosY != 21)
            {
                godPosY += 8;
                objAnimRedButton.SetActive(false);
                sprActiveBut[4].enabled = false;
                isMoveTransporter = true;
                sprActiveBut[3].enabled = true;
            }
            if (godPosY < 8)
            {
                PlatformMoveTop();
            }

            if (godPosY > 7 && godPosY != 21)
            {
                PlatformMoveDown();
            }
        }
      
        else
        {
            // Phase 2 undoes one ButtonUp raise, and only when the platform is raised.
            if (PHASE_2_Transporter_Up)
            {
                PHASE_2_Transporter_Up = false;
                float addY = 1.5f;
                posPlatform -= addY;
                posPlanka  -= 0.6f;
                if (!AudioControllerBase.IsSoundPlaying("Kran"))
                {
                    AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
                }
                objPlanka.transform.DOLocalMoveY(posPlanka, 2);
                objPlatforma.transform.DOLocalMoveY(posPlatform, 2).OnComplete(() =>
                    {
                        if (!_moveLeft && !_moveRight)
                        {
                            animTransporterLoader.SetInteger("animTR",1);
                        }
                        AudioControllerBase.StopSound("Kran");

                    }
                );
            }
        }
    }
    
    
    
    /// <summary>
    /// Phase 1 only. The shelf flags re-aim godPosY at the nearest column: on the upper shelf the
    /// nearest index modulo 8, on the lower shelf the nearest index itself. At rest neither flag is
    /// set, godPosY stays 21 and neither take method runs.
    /// </summary>
    public void ButtonCatch()
    {
        if (!isPHASE_2)
        {
            GameObject closestGood = GetClosestGoodsPosition();
            rowPosX = objGoodsButton.IndexOf(closestGood);
            
            if (_platformMovedToBottom)
            {
                godPosY = objGoodsButton.IndexOf(closestGood);
            }

            if (_platformMovedToTop)
            {
                godPosY = objGoodsButton.IndexOf(closestGood) % 8;
            }

            // Ignored while the transporter or platform is still moving, or when the nearest
            // slot's good has already been taken.
            if (!isMoveTransporter && closestGood.activeInHierarchy)
            {
                
                if (!AudioControllerBase.IsSoundPlaying("knopka"))
                {
                    AudioController.PlaySound("knopka", StreamGroup.FX,1);
                }
                

                
                isTRStartPos = false;
                animTransporterLoader.SetInteger("animTR",6);
                objAnimRedButton.SetActive(false);
                sprActiveBut[4].enabled = false;
                if (godPosY < 8)
                {
                    TransporterTopGoodsTake(rowPosX);
                }

                if (godPosY > 7 && godPosY != 21)
                {
                    TransporterDownGoodsTake(rowPosX);
                }
           
            }
        }
       

    }

    /// <summary>
    /// Tap-mode finish of a correct pick: drives to 6 left of the car point, lowers the platform to
    /// y -2, moves on to 8.3 left of it, shifts the truck back one unit, returns home and counts
    /// the delivery.
    /// </summary>
    public void ButtonTruck()
    {
        isAutoLoader = true;
        
        if (!AudioControllerBase.IsSoundPlaying("knopka"))
        {
            AudioController.PlaySound("knopka", StreamGroup.FX,1);
        }
        storageLV2FingerTutorial.StopFinger();
        AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
        
        
        
        
        objButAnimTruck.SetActive(false);
        objButtonTruck.GetComponent<Collider2D>().enabled = false;
        animTransporterLoader.SetInteger("animTR",2);
        objCamera.transform.DOLocalMoveX(objPointCar.transform.localPosition.x - 5f, 2);
        objTransporter.transform.DOLocalMoveX(objPointCar.transform.localPosition.x - 6, 2).OnComplete(() =>
        {
            AudioControllerBase.StopSound("Podemnik");
            AudioController.PlaySound("Kran", StreamGroup.FX,1, true);
            animTransporterLoader.SetInteger("animTR",6);
            objPlatforma.transform.DOLocalMoveY(-2, 2).OnComplete(() =>
            {
                AudioControllerBase.StopSound("Kran");
                AudioController.PlaySound("Podemnik", StreamGroup.FX,1, true);
                animTransporterLoader.SetInteger("animTR",2);
                objTransporter.transform.DOLocalMoveX(objPointCar.transform.localPosition.x - 8.3f, 2).OnComplete(() =>
                {
                    objTrukSpine.transform.DOLocalMoveX(objTrukSpine.transform.localPosition.x - 1, 2).OnComplete(() =>
                    {
                        AudioControllerBase.StopSound("Gryzovaya machina");
    
                    });

                    animTransporterLoader.SetInteger("animTR",3);
                    float posX = objPointStart.transform.localPosition.x - 6f;
                    objGoodOfPlatform.SetActive(false);
                    objPlatforma.transform.DOLocalMoveY(platformY,2f);
                    objCamera.transform.DOLocalMoveX(currenPosCameraX,2f);
                    objTransporter.transform.DOLocalMoveX(posX,2f).OnComplete(() =>
                    {
                        AudioControllerBase.StopSound("Podemnik");
        
                        isGoToTruck = false;
                        isAutoLoader = false;
                        animTransporterLoader.SetInteger("animTR",1);
                        EnambleButtonGoods(true);
                    
                        FinishLevel();
                
                    });
                
                    
                });
            });
                
        });

        
        
        
        
        
        
        // These lines run at once, not after the tween chain above.
        print("TRUCK");
        objButAnimTruck.SetActive(false);
        sprButActiveTruck.enabled = true;
    }

    
    /// <summary>
    /// Clears the four arrow highlights and the truck button visuals; the catch highlight (index 4)
    /// is left unchanged.
    /// </summary>
    public void ButtonMouseUP()
    {
        for (int i = 0; i < 4; i++)
        {
            sprActiveBut[i].enabled = false;
        }

        objButAnimTruck.SetActive(false);
        sprButActiveTruck.enabled = false;
    }


    /// <summary>
    /// Which shelf the platform was last sent to; ButtonCatch reads them to re-aim godPosY, and the
    /// phase-2 delivery clears both.
    /// </summary>
    private bool _platformMovedToTop = false;
    private bool _platformMovedToBottom = false;

    /// <summary>
    /// Marks the platform as at the top shelf; ButtonCatch reads these flags to map the slot.
    /// </summary>
    void PlatformMoveTop()
    {
        _platformMovedToTop = true;
        _platformMovedToBottom = false;
        if (!AudioControllerBase.IsSoundPlaying("Kran"))
        {
            AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
        }
        
        isMOvePlatform = true;
        // godPosY must be 0 to 7 here; plank goes to 2 and platform to 1.1 below that slot's good.
        objPlanka.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 2f, 2f);
        
        objPlatforma.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 1.1f, 2f).OnComplete(
           () =>
           {
                // Once the platform is in place the catch button is rechecked for the new slot and
                // movement input is freed.
                RedButtonActivate();
               isMoveTransporter = false;
               isMOvePlatform = false;
           
           if (!_moveLeft && !_moveRight)
           {
               animTransporterLoader.SetInteger("animTR",1);
           }
               AudioControllerBase.StopSound("Kran");

            }
        );
        
    
    }
    
    void PlatformMoveDown()
    {
      
        _platformMovedToTop = false;
        _platformMovedToBottom = true;
        if (!AudioControllerBase.IsSoundPlaying("Kran"))
        {
            AudioController.PlaySound("Kran",  StreamGroup.FX, 1f, true);
        }
        isMOvePlatform = true;
        
        // Clamps the aimed slot to the last valid index before indexing the rack.
        if (godPosY >= objGoodsButton.Count)
        {
            godPosY = objGoodsButton.Count - 1;
        }
        objPlanka.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 2f, 2f);
        
        objPlatforma.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 1.1f, 2f).OnComplete(
            () =>
            {
                RedButtonActivate();
                isMoveTransporter = false;
                isMOvePlatform = false;
            if (!_moveLeft && !_moveRight)
            {
                animTransporterLoader.SetInteger("animTR",1);
            }
                AudioControllerBase.StopSound("Kran");

            }
        );
    }
    
    /// <summary>
    /// Toggles all five panel colliders and always hides the animated catch button.
    /// </summary>
    private void EnableButtonPanel(bool isEnable)
    {
        for (int a = 0; a < 5; a++)
        {
            collButtonPanel[a].enabled = isEnable;
        }
        objAnimRedButton.SetActive(false);
    }
    
    
    /// <summary>
    /// Called with the platform already at an upper-shelf slot: builds the slot code from godPosY
    /// and tests it with ConditionGoods.
    /// </summary>
    public void TransporterTopGoodsTake(int rowPosXParam)
    {
        if (godPosY < 10)
        {
            chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + godPosY + " ";
        }
        else if (godPosY > 9)
        {
            chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + godPosY;
        }

        // Cleared so the platform must be raised again in phase 2 before Update will deliver.
        PHASE_2_Transporter_Up = false;
        // Correct pick: the good moves onto the platform, and 2.3 seconds later the platform
        // lowers, phase 2 begins and the truck pulls forward.
        if (ConditionGoods())
        {
            StartCoroutine(PhasesYesGoods(1));
            animTransporterLoader.SetInteger("animTR",7);
            EnableButtonPanel(false);
            objGoodsButton[godPosY].SetActive(false);
            objGoodOfPlatform.SetActive(true);
            objGoodOfPlatform.GetComponent<SpriteRenderer>().sprite = arrayMainCages[godPosY];
            
            DOVirtual.DelayedCall(2.3f, () =>
            {
                if (!AudioControllerBase.IsSoundPlaying("Kran"))
                {
                    AudioController.PlaySound("Kran", StreamGroup.FX,1, true);
                }
                
                
                animTransporterLoader.SetInteger("animTR",6);
                objPlanka.transform.DOLocalMoveY(plankaY, 2);
                objPlatforma.transform.DOLocalMoveY(platformY, 2).OnComplete(() =>
                {
                    AudioControllerBase.StopSound("Kran");
                    AudioController.PlaySound("Gryzovaya machina", StreamGroup.FX, 1f, true);
                    AudioController.PlaySound("Pikaet zadnii xod", StreamGroup.FX, 1f, true);


                    isPHASE_2 = true;
                    // Column of the picked slot, 0 to 7.
                    TR_MoveX_PH2 = rowPosXParam % 8;
                    // Only the four arrow colliders reopen; the catch collider stays off while a
                    // good is carried.
                    for (int a = 0; a < 4; a++)
                    {
                        collButtonPanel[a].enabled = true;
                    }
                    // Heights are read after lowering, so ButtonUp/ButtonDown move relative to the
                    // resting position.
                    posPlatform = objPlatforma.transform.localPosition.y;
                        
                    posPlanka = objPlanka.transform.localPosition.y;
                        
                    animTransporterLoader.SetInteger("animTR", 1);
                    animTruckLoader.SetInteger("animTruck",2);
                    // Truck pulls forward 0.8; Update's delivery moves it back by the same amount.
                    objTrukSpine.transform.DOLocalMoveX(objTrukSpine.transform.localPosition.x + 0.8f, 2f).OnComplete(() =>
                    {
                        animTruckLoader.SetInteger("animTruck",0);
                        AudioControllerBase.StopSound("Gryzovaya machina");
                        AudioControllerBase.StopSound("Pikaet zadnii xod");
                    });
                    
                    
                    
                });
            });
            
        }
        else
        {
            // Wrong pick: the good is shown on the platform while it lowers, a wrong-pick line
            // plays, and after 2.3 seconds the platform goes back up, returns the good and reopens
            // the panel.
            print("no conditions");
            EnableButtonPanel(false);
            objGoodsButton[godPosY].SetActive(false);
            objGoodOfPlatform.SetActive(true);
            objGoodOfPlatform.GetComponent<SpriteRenderer>().sprite = arrayMainCages[godPosY];
            
            if (!AudioControllerBase.IsSoundPlaying("Kran"))
            {
                AudioController.PlaySound("Kran", StreamGroup.FX,1f, true);
            }
            
            objPlanka.transform.DOLocalMoveY(plankaY, 2);
            objPlatforma.transform.DOLocalMoveY(platformY, 2f).OnComplete(
                () =>
                {
                    AudioControllerBase.StopSound("Kran");
                    StartCoroutine(PhasesNoGoods(1));
                    animTransporterLoader.SetInteger("animTR",8);
                    
                    DOVirtual.DelayedCall(2.3f,()=>
                    {
                        if (!AudioControllerBase.IsSoundPlaying("Kran"))
                        {
                            AudioController.PlaySound("Kran", StreamGroup.FX,1f, true);
                        }
                        
                        animTransporterLoader.SetInteger("animTR",6);
                        objPlanka.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 2f, 2f);
                        objPlatforma.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 1.1f, 2f).OnComplete(
                            () =>
                            {
                                AudioControllerBase.StopSound("Kran");
                                objGoodOfPlatform.SetActive(false);
                                objGoodsButton[godPosY].SetActive(true);
                                EnableButtonPanel(true);
                                animTransporterLoader.SetInteger("animTR",1);
                            }
                        );
                    });
                }
            );

        }
        
        }



    /// <summary>
    /// Looks for chooseMain or its pair in globalList and stops at the first entry equal to either:
    /// if that entry's tick is hidden it records the good (saveList set to 1, tick shown) and
    /// returns true; if the tick is already shown it returns false. No match, or an empty list,
    /// returns false.
    /// </summary>
    private bool ConditionGoods()
    {
        for (int b = 0; b < MainGameSetting.Inst.globalList.Count; b++)
        {
            // Pars runs at the top of each pass, so chooseMainPara always matches the current
            // chooseMain when compared.
            Pars();  
            if (MainGameSetting.Inst.globalList[b].Equals(chooseMain) || MainGameSetting.Inst.globalList[b].Equals(chooseMainPara))
            {

                if (!PanelGoods.Inst.imgListPanelGoods[b].transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    MainGameSetting.Inst.saveList[b] = 1;
                    PanelGoods.Inst.imgListPanelGoods[b].transform.GetChild(0).gameObject.SetActive(true);
                    return true;
                }
                
               
                return false;
            } 
         
        }
        return false;
    }

    /// <summary>
    /// Same lookup as ConditionGoods without recording anything; used to preview whether the aimed
    /// slot would count.
    /// </summary>
    private bool ConditionGoods2()
    {
        for (int b = 0; b < MainGameSetting.Inst.globalList.Count; b++)
        {
            Pars();
            if (MainGameSetting.Inst.globalList[b].Equals(chooseMain) ||
                MainGameSetting.Inst.globalList[b].Equals(chooseMainPara))
            {
                if (!PanelGoods.Inst.imgListPanelGoods[b].transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    return true;
                }

                return false;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Splits each entry at '-' and parses both halves (int.Parse accepts the trailing space in "5
    /// "); true if any entry has this row and slot.
    /// </summary>
    private bool IsCorrectRow(int rowParam, int productRowParam)
    {
        for (int a = 0; a < MainGameSetting.Inst.globalList.Count; a++)
        {
            string[] parts = MainGameSetting.Inst.globalList[a].Split('-');
            int row = int.Parse(parts[0]);
            int productRow = int.Parse(parts[1]);
            if (row == rowParam && productRowParam == productRow)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Counts completed deliveries; when the count equals the row's required total, the timer stops
    /// and the remaining fill becomes a tick count (fill 0.25 with indexTime 0.01 stores 25). If
    /// the row has no required goods, the count never matches.
    /// </summary>
    private void FinishLevel()
    {
        howMuchGoodsChosed++;
        print("howmuchgood chose = " + howMuchGoodsChosed);
        print("howmuchgood here = " + howMuchGoodsHere);
        if (howMuchGoodsChosed == howMuchGoodsHere)
        {
            isTimeBegin = false;
            MainGameSetting.Inst.timeTimer = imgTimer.fillAmount / MainGameSetting.Inst.indexTime;
            StartCoroutine(NextScene(1f));
        }
    }
    
    
    /// <summary>
    /// Builds the code for the aimed slot; a target that would count shows the animated catch
    /// button and plays the p-55 hint unless it is already playing; otherwise the static highlight
    /// shows only when aimed at a slot that still holds its good.
    /// </summary>
    public void RedButtonActivate()
    {
        if (godPosY < 10)
        {
            chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + godPosY + " ";
        }
        else if (godPosY > 9)
        {
            chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + godPosY;
        }
        if (ConditionGoods2())
        {
            if (!AudioControllerBase.IsSoundPlaying("p-55"))
            {
                
                Phrase("p-55");
            }
            
            objAnimRedButton.SetActive(true);
            sprActiveBut[4].enabled = false;
        }
        else
        {
            if (godPosY != 21 && objGoodsButton[godPosY].activeInHierarchy)
            {
                sprActiveBut[4].enabled = true;
            }
            objAnimRedButton.SetActive(false); 
            
        }
    }


    
    /// <summary>
    /// Lower-shelf twin of TransporterTopGoodsTake, with the same correct and wrong sequences and
    /// timings.
    /// </summary>
    public void TransporterDownGoodsTake(int rowPosXParam)
    {
        if (godPosY < 10)
        {
            chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + godPosY + " ";
        }
        else if (godPosY > 9)
        {
            chooseMain = MainDynamicSetting.Inst.chooseRow + "-" + godPosY;
        }
        if (ConditionGoods())
        {
            StartCoroutine(PhasesYesGoods(1));
            animTransporterLoader.SetInteger("animTR",7);
            print("yes conditions");
            EnableButtonPanel(false);
            objGoodsButton[godPosY].SetActive(false);
            objGoodOfPlatform.SetActive(true);
            objGoodOfPlatform.GetComponent<SpriteRenderer>().sprite = arrayMainCages[godPosY];
            PHASE_2_Transporter_Up = false;
            
            DOVirtual.DelayedCall(2.3f, () =>
            {
                if (!AudioControllerBase.IsSoundPlaying("Kran"))
                {
                    AudioController.PlaySound("Kran", StreamGroup.FX, 1f, true);
                }
                animTransporterLoader.SetInteger("animTR",6);
                
                objPlanka.transform.DOLocalMoveY(plankaY, 2);
            
                objPlatforma.transform.DOLocalMoveY(platformY, 2).OnComplete(() =>
                {
                    AudioControllerBase.StopSound("Kran");
                    AudioController.PlaySound("Gryzovaya machina", StreamGroup.FX, 1f, true);
                    AudioController.PlaySound("Pikaet zadnii xod", StreamGroup.FX, 1f, true);

                
                    isPHASE_2 = true;
                    TR_MoveX_PH2 = rowPosXParam % 8;
                    for (int a = 0; a < 4; a++)
                    {
                        collButtonPanel[a].enabled = true;
                    }
                    posPlatform = objPlatforma.transform.localPosition.y;
                    posPlanka = objPlanka.transform.localPosition.y;
                    animTransporterLoader.SetInteger("animTR", 1);
                    animTruckLoader.SetInteger("animTruck",2);
                    objTrukSpine.transform.DOLocalMoveX(objTrukSpine.transform.localPosition.x + 0.8f, 2f).OnComplete(() =>
                    {
                        
                        animTruckLoader.SetInteger("animTruck",0);
                        AudioControllerBase.StopSound("Gryzovaya machina");
                        AudioControllerBase.StopSound("Pikaet zadnii xod");
                        
                        
                    });
                    
                });
                
            });
        }
        else
        {
            print("no conditions");
            EnableButtonPanel(false);
            objGoodsButton[godPosY].SetActive(false);
            objGoodOfPlatform.SetActive(true);
            objGoodOfPlatform.GetComponent<SpriteRenderer>().sprite = arrayMainCages[godPosY];

            if (!AudioControllerBase.IsSoundPlaying("Kran"))
            {
                AudioController.PlaySound("Kran", StreamGroup.FX, 1f, true);
            }
           
            objPlanka.transform.DOLocalMoveY(plankaY, 2);
            objPlatforma.transform.DOLocalMoveY(platformY, 2).OnComplete(
            () =>
            {
                AudioControllerBase.StopSound("Kran");
                StartCoroutine(PhasesNoGoods(1));
                animTransporterLoader.SetInteger("animTR",8);

                DOVirtual.DelayedCall(2.3f, () =>
                {
                    if (!AudioControllerBase.IsSoundPlaying("Kran"))
                    {
                        AudioController.PlaySound("Kran", StreamGroup.FX, 1f, true);
                    }

                    animTransporterLoader.SetInteger("animTR",6);
                    objPlanka.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 2f, 2f);
                    objPlatforma.transform.DOLocalMoveY(objGoodsButton[godPosY].transform.localPosition.y - 1.1f, 2f).OnComplete(
                        () =>
                        {
                            AudioControllerBase.StopSound("Kran");
                            animTransporterLoader.SetInteger("animTR",1);
                            objGoodOfPlatform.SetActive(false);
                            objGoodsButton[godPosY].SetActive(true);
                            EnableButtonPanel(true);
                        }
                    );
                });
                
            });
            
        }
      
    }

    

    /// <summary>
    /// Builds the paired code: keeps the row part ("3-") and swaps the slot part with its
    /// neighbour, 0 with 1, 2 with 3 up to 14 with 15, so "3-5 " gives "3-4 " and "3-12" gives
    /// "3-13". chooseMain needs at least four characters, which the padding provides for one-digit
    /// rows; slot text with no pair, such as "21", is kept.
    /// </summary>
    private void Pars()
    {
        char c0 = chooseMain[0];
        char c1 = chooseMain[1];
    
        char c2 = chooseMain[2];
        char c3 = chooseMain[3];

        string str0 = c0.ToString() + c1.ToString();
        string str1 = c2.ToString() + c3.ToString();
        

        

        if (str1.Equals("0 "))
        {
            str1 = "1 ";
        }else if (str1.Equals("1 "))
        {
            str1 = "0 ";
        }
        else if (str1.Equals("2 "))
        {
            str1 = "3 ";
        }
        else if (str1.Equals("3 "))
        {
            str1 = "2 ";
        }
        else if (str1.Equals("4 "))
        {
            str1 = "5 ";
        }
        else if (str1.Equals("5 "))
        {
            str1 = "4 ";
        }
        else if (str1.Equals("6 "))
        {
            str1 = "7 ";
        }
        else if (str1.Equals("7 "))
        {
            str1 = "6 ";
        }
        else if (str1.Equals("8 "))
        {
            str1 = "9 ";
        }
        else if (str1.Equals("9 "))
        {
            str1 = "8 ";
        }
        else if (str1.Equals("10"))
        {
            str1 = "11";
        }
        else if (str1.Equals("11"))
        {
            str1 = "10";
        }
        else if (str1.Equals("12"))
        {
            str1 = "13";
        }
        else if (str1.Equals("13"))
        {
            str1 = "12";
        }
        else if (str1.Equals("14"))
        {
            str1 = "15";
        }
        else if (str1.Equals("15"))
        {
            str1 = "14";
        }

        chooseMainPara = str0 + str1;
    }

    
    
    

    private GameObject CheckPoint()
    {
        Vector3 mousePos = Input.mousePosition;

        // Pointer position is converted with Camera.main; only colliders on layer 0 (mask 1 << 0)
        // are collected.
        Vector2 Point2D = Camera.main.ScreenToWorldPoint(mousePos);

        Collider2D[] collider2Ds = Physics2D.OverlapPointAll(Point2D, 1 << 0);
        GameObject selectedObject = null;
        if (collider2Ds.Length > 0)
        {
            // Only the first collider found is used; anything tagged "Finish" counts as no hit.
            selectedObject = collider2Ds[0].gameObject;
            
          
            if (selectedObject.tag.Equals("Finish"))
            {
                return null;
            }
            return selectedObject;
            
        }
        return null;
    }

    /// <summary>
    /// After the delay, drives the transporter home in one second at linear ease; on arrival it
    /// enables the panel, allows tapping and starts the timer. Age-2 slot colliders open
    /// immediately, but taps still wait for activateButtonsFor2Plus.
    /// </summary>
    public IEnumerator FirstRunTransporter(float time)
    {
        yield return new WaitForSeconds(time);
        AudioController.PlaySound("Podemnik", StreamGroup.FX, 1f, true);
        objTransporter.transform.DOLocalMoveX(objPointStart.transform.localPosition.x - 6f, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            AudioControllerBase.StopSound("Podemnik");
            EnableButtonPanel(true);
            animTransporterLoader.SetInteger("animTR",1);
            isTRStartPos = true;
            activateButtonsFor2Plus = true;
            isTimeBegin = true;
        }).id = 10;

        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2)
        {
            EnambleButtonGoods(true);
        }
        else if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5)
        {
            EnambleButtonGoods(false);
        }
    }
    
    

    /// <summary>
    /// Loads the sprite set for rows 0 to 7 from Resources and assigns the first 16, in the order
    /// LoadAll returns them, to the rack slots; each folder must hold at least 16 sprites. Other
    /// rows keep the sprites set in the inspector.
    /// </summary>
    public void ArraysWithPath()
    {
        
        if (MainDynamicSetting.Inst.chooseRow == 0)
        {
            string path = "Images/Level_Loader/B_Barrels";
            
            arrayMainCages = Resources.LoadAll<Sprite>(path);
            
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
           
            
        }
        else if (MainDynamicSetting.Inst.chooseRow == 1)
        {
            string path = "Images/Level_Loader/B_Bricks";

            arrayMainCages = Resources.LoadAll<Sprite>(path);
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
           
        }
        else if (MainDynamicSetting.Inst.chooseRow == 2)
        {
            string path = "Images/Level_Loader/B_Concretes";

            arrayMainCages = Resources.LoadAll<Sprite>(path);
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
            
        }
        else if (MainDynamicSetting.Inst.chooseRow == 3)
        {
            string path = "Images/Level_Loader/B_Details";

            arrayMainCages = Resources.LoadAll<Sprite>(path);
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
           
        }
        else if (MainDynamicSetting.Inst.chooseRow == 4)
        {
            string path = "Images/Level_Loader/B_Roofs";

            arrayMainCages = Resources.LoadAll<Sprite>(path);
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
            
        }
        else if (MainDynamicSetting.Inst.chooseRow == 5)
        {
            string path = "Images/Level_Loader/B_Sacks";

            arrayMainCages = Resources.LoadAll<Sprite>(path);
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
            
        }
        else if (MainDynamicSetting.Inst.chooseRow == 6)
        {
            string path = "Images/Level_Loader/B_Tubes";

            arrayMainCages = Resources.LoadAll<Sprite>(path);
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
            
        }
        else if (MainDynamicSetting.Inst.chooseRow == 7)
        {
            string path = "Images/Level_Loader/B_Woods";

            arrayMainCages = Resources.LoadAll<Sprite>(path);
            for (int s = 0; s < 16; s++)
            {
                objGoodsButton[s].GetComponent<SpriteRenderer>().sprite = arrayMainCages[s];
            }
            
        }
        
          
    }

    

   
        
   
    
    /// <summary>
    /// Counts ones in saveList; the win path runs only when every entry up to the last index is 1,
    /// and otherwise, at the last index, p-25 plays and target1 loads when it ends. An empty
    /// saveList does nothing.
    /// </summary>
    public IEnumerator NextScene(float time)
    {
        yield return new WaitForSeconds(time);
        int howMuchSaved = 0;
        for (int i = 0; i < MainGameSetting.Inst.saveList.Count; i++)
        {
            
            if (MainGameSetting.Inst.saveList[i] == 1)
            {
                howMuchSaved++;
            }
            
            if (howMuchSaved == MainGameSetting.Inst.saveList.Count)
            {
                StartCoroutine(PhasesWin(0));
            }
            else if ((howMuchSaved != MainGameSetting.Inst.saveList.Count) && i == MainGameSetting.Inst.saveList.Count - 1)
            {
                DOVirtual.DelayedCall(Phrase("p-25"), () =>
                {
                    SceneLoader.SwitchToScene(target1);
                });
                
                    
                
                
            }
            
            print("save list["+i + "] = " +MainGameSetting.Inst.saveList[i]);
        }
        
    }

    /// <summary>
    /// Restores normal time scale on leaving.
    /// </summary>
    public void ExitScene()
    {
     
        Time.timeScale = 1f;
    }
}
