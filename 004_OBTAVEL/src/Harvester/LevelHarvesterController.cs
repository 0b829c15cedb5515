/*
 * Runs the harvester level. On Start it either plays an intro sequence of voice lines and vehicle
 * highlights or, when the saved education flag is set, skips to FinishDemonstrate after two
 * seconds. FinishDemonstrate opens the level: it enables the UI buttons, raises
 * DemonstrateFinished, shows the hint objects the Awake flags enable and starts the statistics
 * timer. Each finished planting cycle calls AddSeedlingCount, which rebuilds the autoplay chain
 * and ends the level on the fifth seedling, while ReloadLevelController resets the per-cycle
 * counters and hints. Other scripts reach it through the static Instance, and branch and harvester
 * events switch branch colliders off and on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL_Tutorials;
using UnityEngine;
using UnityEngine.UI;

namespace Harvester
{
    public class LevelHarvesterController : MonoBehaviour
    {
        /// <summary>
        /// Raised by FinishDemonstrate, either after the intro chain or after the two-second skip.
        /// </summary>
        public static event Callback DemonstrateFinished;
        /// <summary>
        /// Raised by FinishedLevel once the fifth seedling is counted.
        /// </summary>
        public static event Callback LevelFinished;
        /// <summary>
        /// Raised at the start of every ReloadLevelController call, before any counter is reset.
        /// </summary>
        public static event Callback OneProcessFinished;
        
        #region Singleton
        /// <summary>
        /// Returns the component registered first in Awake; the setter ignores any value assigned.
        /// </summary>
        public static LevelHarvesterController Instance
        {
            get { return instance; }
            set { }
        }
        #endregion

        #region Public variables

        /// <summary>
        /// The finger hint uses this harvester to check whether the current tree is in range before
        /// it points at the tree.
        /// </summary>
        public HarvesterController Harvester;
        /// <summary>
        /// These hint objects are switched on by FinishDemonstrate according to the autoplay,
        /// audioHint and fingerHint flags set in Awake.
        /// </summary>
        public GameObject gmAutoplay;
        public GameObject gmAudioHint;
        public GameObject gmFingerHint;

        /// <summary>
        /// Each highlight pairs an Animator, enabled during its turn in CarDemonstrate, with a
        /// GameObject that is deactivated when that turn ends.
        /// </summary>
        public Animator shineHarvester;
        public GameObject goShineHarv;
        public Animator shineGarbageTruck;
        public GameObject goShineGarbTruck;
        public Animator shineTimberCarier;
        public GameObject goShineTimbCar;
        
        [HideInInspector] public bool canTapOnTreeFor2Plus;
        [HideInInspector] public GameObject tappedTree;
        [HideInInspector] public GameObject currentStump;
        [HideInInspector] public GameObject currentSomeBranch;
        [HideInInspector] public bool canTapOnTree;

        #endregion

        #region Private variables

        private TreeGenerator treeGenerator;

        /// <summary>
        /// Intro steps run in order by StartLevelActions; each returns the seconds to wait before
        /// the next step.
        /// </summary>
        private List<System.Func<float>> chainOfFunctsForStart;
        /// <summary>
        /// firstPhrasePlay becomes true on the first reload and from then on blocks PhraseOneTime;
        /// educationsDone comes from saved prefs.
        /// </summary>
        private bool autoplay,
            audioHint,
            fingerHint,
            firstPhrasePlay,
            educationsDone;

        #endregion
        #region Hide variables

        /// <summary>
        /// Seedlings planted so far; the fifth one ends the level.
        /// </summary>
        [HideInInspector] public int seedlingCount;
        public CloudsControler clouds;
        /// <summary>
        /// Both counters are zeroed by ReloadLevelController at the start of each cycle.
        /// </summary>
        [HideInInspector] public int countTapOnBranches;
        [HideInInspector] public int countTrunksPartMoved;
        [HideInInspector] public bool deactivateUIButtons;
        [HideInInspector] public bool deactivateSawButton;
        /// <summary>
        /// The finger hint reads this to place its saw tap; it is cleared on each reload.
        /// </summary>
        [HideInInspector] public GameObject currentTree;
        [HideInInspector] public Vector3 treeGeneratePos;
        private static List<AudioSource> Src = new List<AudioSource>();

        #endregion

        /// <summary>
        /// Loaded from the buffer in Awake and read by the finger hint in its Start to choose the
        /// 2+ or 5+ chain; the autoplay sets it to 2.
        /// </summary>
        private int age;

        //Для синглтона
        private static LevelHarvesterController instance = null;


        void OnEnable()
        {
            // While a branch is tapped, all branch colliders are switched off; dropping branches
            // switches them back on.
            Branch.TapOnBranch += DeactivateBranches;
            HarvesterController.DropBranches += ActivateBranches;
        }

        void OnDisable()
        {
            Branch.TapOnBranch -= DeactivateBranches;
            HarvesterController.DropBranches -= ActivateBranches;
        }
        
        void Awake()
        {
            // Only the first instance registers. A later one destroys only this component and
            // leaves its GameObject in place.
            if (instance == null)
            {
                instance = this;
                age = BufferManager.GetVar<int>(BufferManagerData.Vars.Age);
                autoplay = false;
                audioHint = false;
                fingerHint = true;
            }
            else
            {
                DestroyImmediate(this);
            }
        }

        void Start()
        {
            AudioController.Release(false);
            AudioController.PlaySound("Byldozer", StreamGroup.FX, 1f, true);
            AudioController.PlayMusic("BGSorter", 1f, true);
            // Prefs must load before the educationsDone check below.
            LoadSavedPrefs();
            deactivateUIButtons = true;
            deactivateSawButton = true;
            AddFunctionsToChainForStart();

            // The first run plays the intro chain. Later runs skip it and open the level after two
            // seconds.
            if (!educationsDone)
                StartCoroutine(StartLevelActions());
            else
            {
                DOVirtual.DelayedCall(2f, () => FinishDemonstrate());
            }

            treeGenerator = this.gameObject.GetComponent<TreeGenerator>();
            clouds.Init();
        }
        void Update()
        {
            // Clouds advance every frame once Init has run in Start.
            clouds.Process();
        }

        /// <summary>
        /// Загрузка всего что нужно из префов
        /// </summary>
        void LoadSavedPrefs()
        {
            educationsDone = GameSettingsSaver.Instance.LoadPrefs(LevelsEducations.LevelHarvesterEducation);
        }
        
        /// <summary>
        /// Деактивация всех веток
        /// </summary>
        void DeactivateAllBranches()
        {
            var branches = GameObject.FindGameObjectsWithTag("Branch");
            foreach (var branch in branches)
            {
                branch.gameObject.GetComponent<Branch>().OnMouseActive = false;
            }
        }
        /// <summary>
        /// Активация всех веток
        /// </summary>
        void ActivateAllBranches()
        {
            var branches = GameObject.FindGameObjectsWithTag("Branch");
            foreach (var branch in branches)
            {
                branch.gameObject.GetComponent<Branch>().OnMouseActive = true;
            }
        }

        #region StartLevelActions
        void AddFunctionsToChainForStart()
        {
            chainOfFunctsForStart = new List<Func<float>>();
            chainOfFunctsForStart.Add(FirstPhrase);
            chainOfFunctsForStart.Add(SecondPhrase);
            chainOfFunctsForStart.Add(CarDemonstrate);
            chainOfFunctsForStart.Add(ThirdPhrase);
            chainOfFunctsForStart.Add(FinishDemonstrate);
        }

        /// <summary>
        /// Invokes each step, then waits the seconds that step returned, so a step that plays a
        /// voice line holds the next step until the line ends. Example: FirstPhrase waits 0 s,
        /// SecondPhrase waits the length of p-34, and CarDemonstrate waits the length of p-35 plus
        /// 2 s.
        /// </summary>
        protected IEnumerator StartLevelActions()
        {
            int countActions = 0;
            float delay = 0;
            
            for (; ; )
            {
                if (countActions == chainOfFunctsForStart.Count)
                    break;
                delay = chainOfFunctsForStart[countActions].Invoke();
                countActions++;
                yield return new WaitForSeconds(delay);
            }
        }
        
        /// <summary>
        /// Returns no delay, so the chain moves on to SecondPhrase almost at once.
        /// </summary>
        float FirstPhrase()
        {
            return 0f;
        }

        float SecondPhrase()
        {
            return PhraseOneTime("p-34");
        }
        float ThirdPhrase()
        {
            return PhraseOneTime("p-36");
        }
        
        /// <summary>
        /// Highlights the harvester for 2 s, then the timber carrier for 1 s, then the garbage
        /// truck for 2 s. Each step is nested in the previous callback and ignores time scale. The
        /// chain only waits p-35 plus 2 s, so ThirdPhrase can begin before the highlights end.
        /// </summary>
        float CarDemonstrate()
        {
            float delay = PhraseOneTime("p-35");
            shineHarvester.enabled = true;
            DOVirtual.DelayedCall(2f, () =>
            {
                shineHarvester.enabled = false;
                goShineHarv.SetActive(false);
                shineTimberCarier.enabled = true;
                DOVirtual.DelayedCall(1f, () =>
                {
                    shineTimberCarier.enabled = false;
                    goShineTimbCar.SetActive(false);
                    shineGarbageTruck.enabled = true;
                    DOVirtual.DelayedCall(2f, () =>
                    {
                        shineGarbageTruck.enabled = false;
                        goShineGarbTruck.SetActive(false);
                    }, true);
                }, true);
            }, true);
            return delay+2f;
        }

        #region Finish

        /// <summary>
        /// Приведение всех объектов сцены к нормашному виду
        /// </summary>
        float FinishDemonstrate()
        {
            // Saves the education flag only on the first run, so the next load skips the intro.
            if(!educationsDone)
                GameSettingsSaver.Instance.SaveLevelsEducation(LevelsEducations.LevelHarvesterEducation);
            float delay = PhraseOneTime("p-37");
            deactivateUIButtons = false;
            if(DemonstrateFinished != null)
                DemonstrateFinished();
            if (autoplay)
            {
                gmAutoplay.SetActive(true);
            }

            if (audioHint)
            {
                gmAudioHint.SetActive(true);
            }

            if (fingerHint)
            {
                gmFingerHint.SetActive(true);
            }
            // Level timing starts here, after the intro.
            LevelStatisticsPanel.Instance.StartTimer();
            return 0f;
        }
        /// <summary>
        /// Зануление всех функций
        /// </summary>
        void FinishedLevel()
        {
            // Hides and stops the hints and locks both button flags before scoring the elapsed
            // time and raising LevelFinished.
            gmAudioHint.SetActive(false);
            gmFingerHint.GetComponent<LevelHarvesterFinger>().StopFingers();
            gmFingerHint.SetActive(false);
            deactivateSawButton = true;
            
            deactivateUIButtons = true;
            LevelStatisticsPanel.Instance.ScoringLevelInTime();
            if(LevelFinished != null)
                LevelFinished();
        }

        #endregion
        
        #endregion

        /// <summary>
        /// Сказать фразу одному объекту
        /// </summary>
        public float Phrase(string phrase)
        {
            // Returns the clip length so a caller can wait until the line ends. It returns 0 and
            // plays nothing when the clip is missing or the same phrase is already playing;
            // otherwise it releases the voice group before playing.
            var soundClip = LocalizationManager.GetSound(phrase);
            if (soundClip != null && !AudioController.IsSoundPlaying(phrase))
            {
                AudioController.GetGroup(StreamGroup.VOICE).Release();
                float delay = soundClip.length;
                AudioController.PlaySound(phrase, StreamGroup.VOICE, 1f);
                return delay;
            }

            return 0f;
        }

        /// <summary>
        /// Works like Phrase, but after the first ReloadLevelController it always returns 0 without
        /// playing, so intro lines are not repeated.
        /// </summary>
        public float PhraseOneTime(string phrase)
        {
            var soundClip = LocalizationManager.GetSound(phrase);
            if (soundClip != null && !AudioController.IsSoundPlaying(phrase) && !firstPhrasePlay)
            {
                AudioController.GetGroup(StreamGroup.VOICE).Release();
                float delay = soundClip.length;
                AudioController.PlaySound(phrase, StreamGroup.VOICE, 1f);
                return delay;
            }

            return 0f;
        }

        #region Branch functions
        /// <summary>
        /// Shrinks about half of the tagged branches and zeroes their gravity without destroying
        /// them. Mathf.RoundToInt rounds halves to even: 5 branches give 2.5, so 2; 3 branches give
        /// 1.5, so 2. The branches affected follow the order FindGameObjectsWithTag returns.
        /// </summary>
        public void HideBranchesHalf()
        {
            var branches = GameObject.FindGameObjectsWithTag("Branch");
            int count = Mathf.RoundToInt(branches.Length / 2f);
            for (int i = 0; i < count; i++)
            {
                branches[i].gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
                branches[i].transform.DOScale(0, 0.05f);
            }
        }
        
        /// <summary>
        /// Starts the shrink tweens, then destroys every branch; Destroy takes effect at the end of
        /// the frame.
        /// </summary>
        public void HideAllBranches()
        {
            var branches = GameObject.FindGameObjectsWithTag("Branch");
            foreach (var branch in branches)
            {
                branch.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
                branch.transform.DOScale(0, 0.05f);
            }
            foreach (var branch in branches)
            {
                Destroy(branch);
            }
        }
        #endregion
        /// <summary>
        /// Перезагрузка левелконтроллер
        /// </summary>
        public void ReloadLevelController()
        {
            if (OneProcessFinished != null)
                OneProcessFinished();
            firstPhrasePlay = true;

            // Only hints that are active in the hierarchy are reset.
            if (gmAudioHint.activeInHierarchy)
            {
                gmAudioHint.gameObject.GetComponent<LevelHarvesterAudioHint>().ResetAudioHint();
            }

            if (gmFingerHint.activeInHierarchy)
            {
                gmFingerHint.gameObject.GetComponent<LevelHarvesterFinger>().ResetFingerHint();
            }
            countTapOnBranches = 0;
            countTrunksPartMoved = 0;
            deactivateUIButtons = false;
            currentTree = null;
        }
        /// <summary>
        /// Генерация деревьев в нужном направлении
        /// </summary>
        /// <param name="direction"></param>
        public void GenerateTree(int direction)
        {
            // Delegates to the TreeGenerator fetched from this GameObject in Start.
            treeGenerator.GenerateNextTree(direction);
        }

        /// <summary>
        /// Повторить генерацию при выходе за экран в право
        /// </summary>
        public void GenerateTreeRepeatRight()
        {
            treeGenerator.GenerateNextTreeRepeatRight();
        }
        /// <summary>
        /// Повторить генерацию при выходе за экран в левоо
        /// </summary>
        public void GenerateTreeRepeatLeft()
        {
            treeGenerator.GenerateNextTreeRepeatLeft();
        }

        public void StopTreesGenerate()
        {
            treeGenerator.StopGenerate();
        }

        public int GetAge()
        {
            return age;
        }

        /// <summary>
        /// The autoplay calls this with 2 from its Start.
        /// </summary>
        public void SetAge(int _age)
        {
            age = _age;
        }

        /// <summary>
        /// Адин проценс закончился
        /// </summary>
        public void AddSeedlingCount()
        {
            // ResetCountAction runs even on the fifth seedling. It raises the autoplay's play
            // count, and after five plays the autoplay chain no longer starts.
            ResetCountAction();
            seedlingCount++;
            // Seedlings 1 to 4 play p-48; the fifth finishes the level instead.
            if (seedlingCount >= 5)
                FinishedLevel();
            else
            {
                Phrase("p-48");
            }
        }

        public void ResetCountAction()
        {
            // Advances the autoplay's play counter, zeroes its step count and rebuilds its chain
            // from the first step.
            gmAutoplay.gameObject.GetComponent<LevelHarvesterAutoplay>().ResetCountAction();
            gmAutoplay.gameObject.GetComponent<LevelHarvesterAutoplay>().AddFunctionsToChain();
        }
        void DeactivateBranches()
        {
            var branches = GameObject.FindGameObjectsWithTag("Branch");
            foreach (var branch in branches)
            {
                // Objects tagged Branch that lack a Branch component are skipped.
                if (branch.gameObject.GetComponent<Branch>())
                {
                    branch.gameObject.GetComponent<Branch>().DeactivateCollider();
                }
            }
        }
        void ActivateBranches()
        {
            var branches = GameObject.FindGameObjectsWithTag("Branch");
            foreach (var branch in branches)
            {
                if (branch.gameObject.GetComponent<Branch>())
                {
                    branch.gameObject.GetComponent<Branch>().ActivateCollider();
                }
            }
        }
    }
}
