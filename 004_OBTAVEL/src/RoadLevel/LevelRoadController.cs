/*
 * Runs the road level. It activates the vehicle for the current level, fills a timer image over 30
 * seconds, and spawns obstacles once a second. It also reacts to events from the vehicle, the pump
 * and MartinRoad. When the vehicle hits a car, it records the timer, colour and positions in
 * MainRoadAndWorkshopController. On return, Start sees firstRoatPlay set and rebuilds that car
 * instead of starting fresh. When the timer fill reaches 1, it raises TimeFinished and, after four
 * seconds, loads the scene chosen in SetCar.
 */
using System;
using UnityEngine;
using OBTAVEL;
using UnityEngine.UI;
using DG.Tweening;
using OBTAVEL.Audio;

namespace RoadLevel
{
    public class LevelRoadController : MonoBehaviour
    {
        public static event RoadLevel.CallBack TimeFinished;
        public static event RoadLevel.CallBack LetsGo;

        [SerializeField]
        public string carColour;
        public GameObject harvester;
        public GameObject avtovoz;
        public GameObject bobik;
        public GameObject garbageTruck;
        public GameObject avtokran;
        public SpriteRenderer svarka;
        public SpriteRenderer excavator;
        public SpriteRenderer porter;
        public HideUIElements UIelements;
        public ParalaxBackground background;
        public GameObject[] obstaclePrefabs;
        public GameObject[] obstaclePrefabsCars;
        public GameObject[] particlesPrefabs;

        public Transform[] posesGenerate;

        public Image timer;

        private Scenes nextScene;

        private GameObject parent;
        private GameObject currentObstacle;
        /// <summary>
        /// Lane index of the previous spawn. It starts at 0, so the first obstacle never uses lane
        /// 0.
        /// </summary>
        private int lastRandObstaclePos;
        private Levels nextLevel;
        /// <summary>
        /// Counts spawn ticks: ticks 1 to 5 spawn regular obstacles and tick 6 spawns a car.
        /// </summary>
        private int countEmptyObstacles;
        /// <summary>
        /// Timer fill restored by LoadSceneAfterCrash and handed to PlayMinusTime when play
        /// resumes.
        /// </summary>
        private float time;

        private static LevelRoadController instance = null;

        public static LevelRoadController Instance { get => instance; set { } }
        public Transform GottenCarPos { get; set; }

        private void Awake()
        {
            // The first instance becomes the singleton. A later instance destroys only this
            // component and leaves its GameObject in place.
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                DestroyImmediate(this);
            }
        }
        void Start()
        {
            nextLevel = GameController.Instance.level;
            SetCar();

            // firstRoatPlay is set by SaveSceneBeforeCrash and cleared in On_Martin_sayOk. While
            // it is true, the level resumes from saved state instead of spawning and timing from
            // zero.
            if (!MainRoadAndWorkshopController.Instance.firstRoatPlay)
            {
                parent = GameObject.FindGameObjectWithTag("Road");
                GenerateObstacle(true);
                PlayMinusTime(0f);
            }
            else
            {
                LoadSceneAfterCrash();
            }

        }

        void Update()
        {

        }

        private void OnEnable()
        {
            ATransport.BrokeWheel += On_BrokeWheel;
            ATransport.Stop += On_Transport_Stop;
            ATransport.GotInArow += On_Transport_GotInArow;
            ATransport.OutFromArow += On_Transport_OutFromArow;
            ATransport.GotInCar += On_Transport_GotInCar;
            ATransport.CarInRoadside += On_CarInRoadside;
            Pump.PumpedUp += On_PumpedUp;

            MartinRoad.goGame += On_Martin_goGame;
            MartinRoad.backStand += On_Martin_backStand;
            MartinRoad.sayOk += On_Martin_sayOk;
        }

        private void OnDisable()
        {
            ATransport.BrokeWheel -= On_BrokeWheel;
            ATransport.Stop -= On_Transport_Stop;
            ATransport.GotInArow -= On_Transport_GotInArow;
            ATransport.OutFromArow -= On_Transport_OutFromArow;
            ATransport.GotInCar -= On_Transport_GotInCar;
            ATransport.CarInRoadside -= On_CarInRoadside;
            Pump.PumpedUp -= On_PumpedUp;

            MartinRoad.goGame -= On_Martin_goGame;
            MartinRoad.backStand -= On_Martin_backStand;
            MartinRoad.sayOk -= On_Martin_sayOk;
        }

        /// <summary>
        /// Plays a localized voice clip and returns its length in seconds, so callers can wait for
        /// it. Returns 0 if no clip exists or the same phrase is already playing.
        /// </summary>
        public float Phrase(string phrase)
        {
            AudioClip clip = OBTAVEL.LocalizationManager.GetSound(phrase);
            if (clip != null && !OBTAVEL.Audio.AudioControllerBase.IsSoundPlaying(phrase))
            {
                float length = clip.length;
                OBTAVEL.AudioController.PlaySound(phrase, StreamGroup.VOICE);
                return length;
            }
            return 0f;
        }

        private void On_Martin_sayOk()
        {
            // currentObstacle here is the car rebuilt by LoadSceneAfterCrash, and its MoveForvard
            // runs before the flag is cleared.
            currentObstacle.gameObject.GetComponent<AObsticleCar>().MoveForvard();
            MainRoadAndWorkshopController.Instance.firstRoatPlay = false;
        }

        private void On_Martin_backStand()
        {
            C_CamMove.CamMoveToZero();
            // The one-second delay matches the CamMoveToZero tween. After it, transports get
            // LetsGo, the background runs at 8, and the timer continues from the saved fill.
            DOVirtual.DelayedCall(1f, () =>
            {
                if (LetsGo != null)
                    LetsGo();
                SetSpeedBackground(8);
                PlayMinusTime(time);
                GenerateObstacle(true);
            });
        }

        private void On_Martin_goGame()
        {
            DOVirtual.DelayedCall(1f, () =>
            {
                OBTAVEL.SceneLoader.SwitchToScene(Scenes.Workshop);
            });
        }



        private void On_CarInRoadside()
        {
            SetSpeedBackground(0);
        }
        private void On_Transport_GotInCar(GameObject car)
        {
            GottenCarPos = car.gameObject.GetComponent<AObsticleCar>().GetPos();

            HideUIElements(true);
            background.ResetCamera();
            // The colour is the part after the first underscore, so "Car_Red" gives "Red"; names
            // without an underscore save nothing. The save waits five seconds and stores the car's
            // local position.
            var nameParts = car.gameObject.name.Split("_".ToCharArray());
            if (nameParts.Length > 1)
            {
                DOVirtual.DelayedCall(5f, () =>
                {
                    SaveSceneBeforeCrash(transform, car.gameObject.transform.localPosition, nameParts[1]);
                });
                MainRoadAndWorkshopController.Instance.carColourCollision = nameParts[1];
            }
            else
            {
                print("Collsision car has no color!!!!!");
            }
            C_CamMove.CamMoveToBrokenCar(car.transform);
        }
        private void On_Transport_OutFromArow()
        {
            // Background speeds: 8 is normal driving, 15 is inside an Arow zone and 0 is stopped.
            SetSpeedBackground(8);
        }
        private void On_Transport_GotInArow()
        {
            SetSpeedBackground(15);
        }
        private void On_Transport_Stop()
        {
            // Freezes the background, pauses the timer tween and halts spawning; GotInCar follows
            // from the same collision.
            SetSpeedBackground(0);
            PausePlayMinusTime();
            GenerateObstacle(false);
        }
        private void On_BrokeWheel()
        {
            // At a hole the timer pauses and spawning stops until pumping is done, and On_PumpedUp
            // reverses each step.
            background.ResetCamera();
            C_CamMove.CamMoveToRoadside();
            HideUIElements(true);
            PausePlayMinusTime();
            GenerateObstacle(false);
        }
        private void On_PumpedUp()
        {
            C_CamMove.CamMoveToZero();
            SetSpeedBackground(8);
            HideUIElements(false);
            ResumePlatMinusTime();
            // Waits for the one-second camera tween before background camera following and
            // spawning restart.
            DOVirtual.DelayedCall(1f, () =>
            {
                background.SetCamera();
                GenerateObstacle(true);
            });

        }



        private void SetPhrase()
        {
            switch (nextLevel)
            {
                case Levels.LevelHarvester:
                    break;
                case Levels.LevelPorters:
                    break;
                case Levels.LevelSclad:
                    break;
                case Levels.LevelExcavators:
                    break;
                case Levels.LevelSawmil:
                    break;
                case Levels.LevelWelding:
                    break;
                case Levels.LevelSorter:
                    break;
                case Levels.LevelShipment:
                    break;
                case Levels.LevelSculpture:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Each level enables one vehicle and sets the scene to load at the end. LevelSawmil,
        /// LevelSorter and other values enable nothing and leave nextScene at its default.
        /// </summary>
        private void SetCar()
        {
            switch (nextLevel)
            {
                case Levels.LevelHarvester:
                    harvester.SetActive(true);
                    nextScene = Scenes.Level_Harvrester;
                    break;
                case Levels.LevelPorters:
                    bobik.SetActive(true);
                    nextScene = Scenes.Level_Porters;
                    break;
                case Levels.LevelSclad:
                    avtovoz.SetActive(true);
                    porter.enabled = true;
                    nextScene = Scenes.SC0_INTRO_LIST;
                    break;
                case Levels.LevelExcavators:
                    garbageTruck.SetActive(true);
                    nextScene = Scenes.Level_Excavators;
                    break;
                case Levels.LevelSawmil:
                    break;
                case Levels.LevelWelding:
                    avtovoz.SetActive(true);
                    svarka.enabled = true;
                    nextScene = Scenes.Level_shipment_parting;
                    break;
                case Levels.LevelSorter:
                    break;
                case Levels.LevelShipment:
                    avtokran.SetActive(true);
                    nextScene = Scenes.Level_Shipment;
                    break;
                case Levels.LevelSculpture:
                    avtovoz.SetActive(true);
                    svarka.enabled = true;
                    nextScene = Scenes.SC9_PARK_SKULPTURE;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// InvokeRepeating calls this once per second, so a car spawns every sixth second of
        /// driving. The count is not reset when spawning is cancelled, so it carries on after a
        /// pause.
        /// </summary>
        private void GenerateObstacle()
        {
            countEmptyObstacles += 1;
            if (countEmptyObstacles < 6)
            {
                GetObstacle(obstaclePrefabs);
            }
            else if (countEmptyObstacles == 6)
            {
                GetObstacle(obstaclePrefabsCars);
                countEmptyObstacles = 0;
            }
        }
        private void GetObstacle(GameObject[] obst)
        {
            // Random.Range with ints excludes the upper bound, giving lanes 0 to 3. The loop
            // re-rolls until the lane differs from the last one, so posesGenerate needs at least
            // four entries.
            int randPos = UnityEngine.Random.Range(0, 4);
            while (randPos == lastRandObstaclePos)
            {
                randPos = UnityEngine.Random.Range(0, 4);
            }

            lastRandObstaclePos = randPos;
            int rand = UnityEngine.Random.Range(0, obst.Length);
            currentObstacle = Instantiate(obst[rand], posesGenerate[randPos].position, Quaternion.identity);
            // Spawned obstacles are parented to the object tagged Road, found in Start or in
            // LoadSceneAfterCrash.
            currentObstacle.transform.parent = parent.transform;
        }
        private void FinishTime()
        {
            // TimeFinished makes each transport drive forward after a second. The scene switch
            // waits four seconds so that move and the background slow-down can play.
            if (TimeFinished != null)
                TimeFinished();
            SlowDownSpeed(1f);
            GenerateObstacle(false);
            DOVirtual.DelayedCall(4f, () =>
            {
                MainRoadAndWorkshopController.Instance.ResetController();
                SceneLoader.SwitchToScene(nextScene);
            });
        }
        private void PlayMinusTime(float currentValue)
        {
            timer.fillAmount = currentValue;
            // The remaining duration scales with the unfilled part, keeping a linear rate of 1/30
            // per second: a start value of 0.4 gives 30 - 12 = 18 seconds. A value of 1 or more
            // starts no tween, so FinishTime is not reached from here.
            float time = 30 - (currentValue * 30);
            if (timer.fillAmount < 1)
            {
                timer.DOFillAmount(1f, time).SetEase(Ease.Linear).OnComplete(() =>
                {

                    FinishTime();
                });
            }
        }

        private void GenerateObstacle(bool check)
        {
            // Spawns at once and then every second until the repeat is cancelled by name.
            if (check)
                InvokeRepeating("GenerateObstacle", 0f, 1f);
            else
                CancelInvoke("GenerateObstacle");
        }
        public void PausePlayMinusTime()
        {
            // Pauses or resumes tweens targeting the timer image, which includes the fill tween
            // from PlayMinusTime.
            timer.DOPause();
        }
        public void ResumePlatMinusTime()
        {
            timer.DOPlay();
        }
        public void HideUIElements(bool check)
        {
            if (check)
                UIelements.HideElements();
            else
                UIelements.ShowElements();
        }
        public void SetSpeedBackground(int speed)
        {
            background.SetSpeed(speed);
        }
        public void SlowDownSpeed(float interval)
        {
            background.SlowDownSpeed(interval);
        }
        public void LoadSceneAfterCrash()
        {            
            // Restores the saved fill without starting the timer; On_Martin_backStand later passes
            // this value to PlayMinusTime.
            time = MainRoadAndWorkshopController.Instance.time;
            timer.fillAmount = time;
            SetSpeedBackground(0);
            C_CamMove.CamSetPos(new Vector3(0.0f, -2.0f, -10f), 2f);
            parent = GameObject.FindGameObjectWithTag("Road");
            string carColour = MainRoadAndWorkshopController.Instance.carColour;
            Vector3 pos = MainRoadAndWorkshopController.Instance.carPosition;
            Transform mainCarPos = MainRoadAndWorkshopController.Instance.mainCarosition;
            foreach (var item in obstaclePrefabsCars)
            {
                var nameParts = item.gameObject.name.Split("_".ToCharArray());
                // A prefab matches when the saved colour starts with the part of its name after
                // the underscore. Each match is spawned at (0, -3, 0), and currentObstacle keeps
                // the last one. The collider is disabled so the car does not fire the Car
                // collision again.
                if (nameParts.Length > 1 && carColour.StartsWith(nameParts[1]))
                {
                    currentObstacle = Instantiate(item);
                    currentObstacle.transform.localPosition = new Vector3(0f, -3f, 0f);
                    currentObstacle.gameObject.GetComponent<Collider2D>().enabled = false;
                }
            }
        }
        public void SaveSceneBeforeCrash(Transform mainCar, Vector3 carPosition, string carColour)
        {
            // Marks that the next Start must restore from these values. The Transform is kept as a
            // reference, while the position, fill and colour are stored as values.
            MainRoadAndWorkshopController.Instance.firstRoatPlay = true;
            MainRoadAndWorkshopController.Instance.mainCarosition = mainCar;
            MainRoadAndWorkshopController.Instance.carPosition = carPosition;
            MainRoadAndWorkshopController.Instance.time = timer.fillAmount;
            MainRoadAndWorkshopController.Instance.carColour = carColour;
        }
    }
}
