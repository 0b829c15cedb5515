/*
 * Runs the second excavator level as a singleton. Age sets the car spawn interval and gauge step,
 * and a saved flag decides whether a two-step tap tutorial plays before normal play. Static events
 * from excavators, trucks, the road and the bulldozer drive the flow: take and drop phases toggle
 * the two buttons, and ground falling into a truck advances the gauge. A heap on the road halts
 * car spawning, locks the buttons and sends a bulldozer, whose finish restarts spawning. A full
 * gauge stops spawning, locks the buttons and hands scoring to the statistics panel.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL_Tutorials;

public class LevelExcavatorsControllerPartTwo : MonoBehaviour
{
    /// <summary>
    /// Raised when a heap lands on the road and again at level finish; excavators respond by
    /// killing their pending id-5 restore of CanTake.
    /// </summary>
    public static event  Excavators.Callback heapInRoad;

    public GameObject groundFallPrefab;
    public GameObject[] CarPrefabs;
    public GameObject CarTutorialPrefab;
    public GameObject BuldoserPrefab;
    public Transform[] array;

    public Transform parent;
    public Transform posGenerateCar;
    public Image indicator;

    public Button btnTake;
    public Button btnDrop;

    public GameObject gmFingerHint;

    private GameObject buldoser;
    private GameObject currentGround;
    private GameObject currentCar;
    private float posCheckMinX;
    private float posCheckMaxX;

    private static int age;
    private float speedCarGenerate;
    private float indicatorFillValue;

    private static LevelExcavatorsControllerPartTwo instance;

    private bool fingerHint;
    private bool tutorialPlayed;
    FingerTutorial finger;
    FingerTutorial finger2;
    public static LevelExcavatorsControllerPartTwo Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // The first instance claims the singleton and reads age; a later copy destroys itself
        // immediately.
        if (instance == null)
        {
            instance = this;

            age = BufferManager.GetVar<int>(BufferManagerData.Vars.Age);
            FingerManager.Init();
            if (age == 2)
            {
                fingerHint = true;
                // Age 2 spawns a car every 8 s and fills 0.2 per load, so five loads; age 5 spawns
                // every 7 s and fills 0.1; other ages leave both fields at their default of 0.
                speedCarGenerate = 8;
                indicatorFillValue = 0.2f;
            }
            if (age == 5)
            {
                speedCarGenerate = 7;
                indicatorFillValue = 0.1f;
            }
        }
        else
            DestroyImmediate(gameObject);
    }
    void Start()
    {
        OBTAVEL.Audio.AudioControllerBase.Release();
        OBTAVEL.Audio.AudioControllerBase.PlayMusic("BGExcavators");
        AudioController.PlaySound("Byldozer", StreamGroup.FX, 1, true);
        LoadSavedPrefs();
        btnTake.interactable = true;

        // The tap hints sit beside array[0] (1.5 right, 1 up) and array[1] (1.5 left, 1 up); they
        // are only built here and are played by HintFirst and HintSecond.
        finger = new FingerTutorial(new Tap(new Vector3(array[0].position.x + 1.5f, array[0].position.y + 1f, 0), false).SetLoops(-1)).SetLoops(1000);
        finger2 = new FingerTutorial(new Tap(new Vector3(array[1].position.x - 1.5f, array[1].position.y + 1f, 0), false).SetLoops(-1)).SetLoops(1000);
        InvokeRepeating("Dyatel", 5, 15);
        // After 1 s, either the first tutorial hint or normal play; on the tutorial path StartGame
        // waits until the tutorial truck drives off.
        DOVirtual.DelayedCall(1, () =>
        {

            if (!tutorialPlayed)
            {
                HintFirst();
            }
            else
            {
                StartGame();
            }
        });

    }

    void LoadSavedPrefs()
    {
        tutorialPlayed = GameSettingsSaver.Instance.LoadPrefs(LevelsEducations.LevelExcavatorsEducation);
    }

    private void Dyatel()
    {
        AudioController.PlaySound("datel", StreamGroup.FX, 1, false);
    }

    void StartGame()
    {
        LevelStatisticsPanel.Instance.StartTimer();

        // Spawns a car at once, then every speedCarGenerate seconds until StopCarGenerate.
        InvokeRepeating("GenerateCar", 0, speedCarGenerate);

        if (fingerHint)
        {
            gmFingerHint.SetActive(true);
        }
    }

    private void OnEnable()
    {
        GarbageTruckExcavatorsControllerPartTwo.GroundInGarbage += On_GroundInGarbage;

        RoadExcavatorsController.HeapInRoad += On_HeapInRoad;
        BuldoserControler.MoveFinished += On_Buldoser_MoveFinished;

        ExcavatorController.takeStart += On_Excavator_takeStart;
        ExcavatorController.dropEnd += On_Excavator_dropEnd;
        ExcavatorController.dropStart += On_Excavator_dropStart;
        ExcavatorController.takeEnd += On_Excavator_takeEnd;
        ExcavatorController.drop += On_Excavator_drop;

        ACarExcavators.stopCar += On_stopCar;
        ACarExcavators.goCar += On_goCar;

        GarbageTruckTutorial.stopCarTutorial += On_GarbageTruckTutorial_stopCarTutorial;
          GarbageTruckTutorial.carMovedOut += On_GarbageTruckTutorial_carMovedOut;
    }

    private void OnDisable()
    {
        GarbageTruckExcavatorsControllerPartTwo.GroundInGarbage -= On_GroundInGarbage;

        RoadExcavatorsController.HeapInRoad -= On_HeapInRoad;
        BuldoserControler.MoveFinished -= On_Buldoser_MoveFinished;

        ExcavatorController.takeStart -= On_Excavator_takeStart;
        ExcavatorController.dropEnd -= On_Excavator_dropEnd;
        ExcavatorController.dropStart -= On_Excavator_dropStart;
        ExcavatorController.takeEnd -= On_Excavator_takeEnd;
        ExcavatorController.drop -= On_Excavator_drop;

        ACarExcavators.stopCar -= On_stopCar;
        ACarExcavators.goCar -= On_goCar;

        GarbageTruckTutorial.stopCarTutorial -= On_GarbageTruckTutorial_stopCarTutorial;
        GarbageTruckTutorial.carMovedOut -= On_GarbageTruckTutorial_carMovedOut;
    }

    public float Phrase(string phrase)
    {
        var sound = LocalizationManager.GetSound(phrase);
        if (sound != null)
        {
            if (!OBTAVEL.Audio.AudioControllerBase.IsSoundPlaying(phrase))
            {
                AudioController.GetGroup(StreamGroup.VOICE).Release();
                var value = sound.length;
                AudioController.PlaySound(phrase, StreamGroup.VOICE, 1, false);
                return value;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetAge()
    {
        return age;
    }

    public bool IsBtnTakeActive()
    { return btnTake.interactable; }

    public bool IsBtnDropActive()
    { return btnDrop.interactable; }

    private void On_GarbageTruckTutorial_carMovedOut()
    {
        StartGame();
    }

    /// <summary>
    /// The tutorial truck has stopped under the excavator: allow the drop and show the second hint.
    /// </summary>
    private void On_GarbageTruckTutorial_stopCarTutorial()
    {
        btnDrop.interactable = true;
        HintSecond();
    }

    public GameObject GetCurrentCar()
    {
        return currentCar.gameObject;
    }

    /// <summary>
    /// This also runs InvokeRepeating, so a goCar that arrives while generation is already running
    /// adds a second spawning schedule. A full gauge has ended the level: no car comes any more.
    /// </summary>
    private void On_goCar()
    {
        if (indicator.fillAmount < 1)
            InvokeRepeating("GenerateCar", 0, speedCarGenerate);
    }

    private void On_stopCar()
    {
        StopCarGenerate();
    }

    private void On_Excavator_drop(Transform position)
    {
        GenerateGroundFall(position);
    }

    private void On_Excavator_takeEnd()
    {
        // Takes and drops alternate: takeStart disables Take, takeEnd enables Drop, dropStart
        // disables Drop and dropEnd enables Take again.
        btnDrop.interactable = true;
    }

    private void On_Excavator_dropStart()
    {
        btnDrop.interactable = false;

        // The first drop completes the tutorial: the second hint hides and the flag is saved, so
        // later runs go straight to StartGame.
        if (!tutorialPlayed)
        {
            HideHint(finger2);
            tutorialPlayed = true;
            GameSettingsSaver.Instance.SaveLevelsEducation(LevelsEducations.LevelExcavatorsEducation);
        }
    }

    private void On_Excavator_dropEnd()
    {
        btnTake.interactable = true;
    }

    private void On_Excavator_takeStart()
    {
        btnTake.interactable = false;

        // During the tutorial each take spawns the tutorial truck directly, since no spawn
        // schedule is running yet, and hides the first hint.
        if (!tutorialPlayed)
        {
            GenerateFirstCar();
            HideHint(finger);
        }
    }    

    public static event Excavators.Callback buldoserMoved;
    /// <summary>
    /// A finished bulldozer run stops its loop sounds, lets excavators take again, re-enables Take
    /// and restarts car spawning.
    /// </summary>
    private void On_Buldoser_MoveFinished()
    {
        OBTAVEL.Audio.AudioControllerBase.StopSound("Byldozer2");
        OBTAVEL.Audio.AudioControllerBase.StopSound("Zemlya2");
        if (buldoserMoved != null)
            buldoserMoved();
        btnTake.interactable = true;
        InvokeRepeating("GenerateCar", 0, speedCarGenerate);
    }

    private void On_GroundInGarbage()
    {
        FillIndicator();
    }

    private void On_HeapInRoad(Transform heapPosition)
    {
        if (heapInRoad != null)
            heapInRoad();

        // posCheckMaxX is the heap x plus 1: a heap at x 4 gives 5, so a car at x 7 is stopped and
        // a car at 4.5 carries on.
        posCheckMinX = heapPosition.position.x - 1;
        posCheckMaxX = heapPosition.position.x + 1;
        StopCarGenerate();

        if (currentCar != null)
        {
             if (currentCar.transform.position.x > posCheckMaxX)
             {  
                currentCar.gameObject.GetComponent<IMovable>().StopMove();        
            }
        }

        // After 2 s both buttons lock and a bulldozer spawns at the car spawn point; its
        // MoveFinished event undoes this.
        DOVirtual.DelayedCall(2, () =>
        {
            btnTake.interactable = false;
            btnDrop.interactable = false;
            GenerateBuldoser();
        });
    }
    void HintFirst()
    {
        finger.Play();
        Phrase("p-113");
    }

    void HintSecond()
    {
        finger2.Play();
        Phrase("p-114");
    }

    void HideHint(FingerTutorial finger)
    {
        finger.Stop();
    }

    private void GenerateGroundFall(Transform position)
    {
        currentGround = Instantiate(groundFallPrefab, position.position, Quaternion.identity);
        currentGround.transform.SetParent(parent, true);
    }

    private void GenerateCar()
    {
        // rand is 0 one time in three, and only then is any prefab picked uniformly; otherwise
        // CarPrefabs[0] is used, so with three prefabs index 0 appears with probability 1/9 + 6/9
        // = 7/9.
        var rand = Random.Range(0, 3);
        if(rand==0)
        {
            var randCar = Random.Range(0, CarPrefabs.Length);
            // The car is parented to posGenerateCar and zeroed locally, so it sits exactly on the
            // spawn point.
            currentCar = Instantiate(CarPrefabs[randCar], posGenerateCar);
            currentCar.transform.localPosition=Vector3.zero;
        }
        else
        {
            currentCar = Instantiate(CarPrefabs[0], posGenerateCar);
            currentCar.transform.localPosition = Vector3.zero;
        }
    }

    private void GenerateFirstCar()
    {
        currentCar = Instantiate(CarTutorialPrefab, posGenerateCar);
        currentCar.transform.localPosition = Vector3.zero;
    }

    private void GenerateBuldoser()
    {
        AudioController.PlaySound("Byldozer2", StreamGroup.FX, 1, true);
        buldoser = Instantiate(BuldoserPrefab, posGenerateCar);
        buldoser.transform.localPosition = Vector3.zero;
    }

    private void StopCarGenerate()
    {
        CancelInvoke("GenerateCar");
    }

    private void FinishLevel()
    {
        gmFingerHint.GetComponent<LevelExcavatorsPartTwoFinger>().StopFingers();
        gmFingerHint.SetActive(false);
        StopCarGenerate();

        // Raising heapInRoad here kills the excavators' pending id-5 delayed calls, as a heap on
        // the road does.
        if (heapInRoad != null)
            heapInRoad();

        btnTake.interactable = false;
        btnDrop.interactable = false;

        LevelStatisticsPanel.Instance.ScoringLevelInTime();
    }

    public void FillIndicator()
    {
        // The early return stops loads that arrive after the finish from running FinishLevel
        // again.
        if (indicator.fillAmount >= 1)
            return;
        indicator.fillAmount = indicator.fillAmount + indicatorFillValue;

        // With a step of 0.1, ten loads end the level.
        if (indicator.fillAmount>=1)
        {
            indicator.fillAmount = 1;
           
            FinishLevel();
            StopCarGenerate();
        }
    }
}
