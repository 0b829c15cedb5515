/*
 * Runs the workshop scene. At Start it fades the black screen away, then picks one microgame from
 * the visit count kept by MainRoadAndWorkshopController. From the broken-motor hub the player can
 * go to the cogwheel or piping puzzle. Each puzzle is entered behind a one-second fade to black,
 * after which the active manager parents are switched, and finishing one returns to the hub. When
 * the motor, duck or wires game ends, the road scene loads two seconds later. Handlers are
 * attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using UnityEngine.SceneManagement;

namespace Workshop
{
    public class GameManager : MonoBehaviour
    {
        [SerializeField] private CarRepairsManager carRepairsManager;
        [SerializeField] private CogwheelManager cogwheelManager;
        [SerializeField] private PipingManager pipingManager;
        [SerializeField] private BrokenMotorManager brokenMotorManager;
        [SerializeField] private DuckManager duckManager;
        [SerializeField] private GameObject duckScene;
        [SerializeField] private SpriteRenderer blackScreen;
        [SerializeField] private ColoredWipesManager coloredWiresManager;
        [SerializeField] private GameObject coloredWiresScene;

        GameObject pipingLevel;
        GameObject cogwheelLevel;

        Color colorBlackScreen;
        Color colorBlackScreenAlpha;
        /// <summary>
        /// Replaced by each transition, and the earlier sequence is not killed.
        /// </summary>
        Sequence seq;

        private void OnEnable()
        {
            carRepairsManager.FixMotorButtonPressedEvent += BrokenMotor;
            cogwheelManager.GameOverEvent += GameOverCogwheel;
            pipingManager.GameOverEvent += GameOverPiping;
            brokenMotorManager.GameOverEvent += GameOverBrokenMotor;
            brokenMotorManager.CogwheelGame += Cogwheel;
            brokenMotorManager.PipingGame += Piping;
            // The duck and wires games both end through the same handler.
            duckManager.GameOverEvent += GameOverLast;
            coloredWiresManager.GameOverEvent += GameOverLast;
        }
        private void OnDisable()
        {
            carRepairsManager.FixMotorButtonPressedEvent -= BrokenMotor;
            cogwheelManager.GameOverEvent -= GameOverCogwheel;
            pipingManager.GameOverEvent -= GameOverPiping;
            brokenMotorManager.GameOverEvent -= GameOverBrokenMotor;
            brokenMotorManager.CogwheelGame -= Cogwheel;
            brokenMotorManager.PipingGame -= Piping;
            duckManager.GameOverEvent -= GameOverLast;
            coloredWiresManager.GameOverEvent -= GameOverLast;
        }

        void Start()
        {
            // Forced visible so the scene opens behind an opaque screen.
            if (!blackScreen.gameObject.activeSelf)
                blackScreen.gameObject.SetActive(true);
            colorBlackScreen = blackScreen.color;
            // The same colour at zero alpha. Each transition resets to it so the next fade to
            // black starts from transparent.
            colorBlackScreenAlpha = new Color(blackScreen.color.r, blackScreen.color.g, blackScreen.color.b, 0);

            seq = DOTween.Sequence();

            // A one-second fade to transparent. Only after it does the renderer switch off and the
            // microgame get chosen.
            seq.Append(blackScreen.DOFade(0, 1))
                .AppendCallback(() =>
                {
                    blackScreen.enabled = false;
                    blackScreen.color = colorBlackScreenAlpha;
                    SetMicrogame();
                });
        }

        private void GameOverCogwheel()
        {
            // Passing false shows the hub again without calling StartGame, so the current motor
            // game continues.
            BrokenMotor(false);
            brokenMotorManager.TryStartPlayPazleGame();
            MainRoadAndWorkshopController.Instance?.Phrase("p-74");
        }
        private void GameOverPiping()
        {
            BrokenMotor(false);
            brokenMotorManager.TryStartPlayPazleGame();
            MainRoadAndWorkshopController.Instance?.Phrase("p-74");
        }
        private void GameOverBrokenMotor()
        {
            DOVirtual.DelayedCall(2, delegate {
                SceneLoader.SwitchToScene(Scenes.Level_Road);
            });            
        }
        /// <summary>
        /// The same two-second return as the motor game, used by both the duck and wires games.
        /// </summary>
        private void GameOverLast()
        {
            DOVirtual.DelayedCall(2, () => SceneLoader.SwitchToScene(Scenes.Level_Road));            
        }

        public void GetDuck()
        {
            // The scene is activated before StartLevel sets up the hood colour and opens it.
            duckScene.SetActive(true);
            duckManager.StartLevel();
            MainRoadAndWorkshopController.Instance?.Phrase("p-75");
        }
        public void GetColoredWires()
        {
            coloredWiresScene.SetActive(true);
            // Activates one randomly chosen wire layout.
            coloredWiresManager.SetLevel();
            MainRoadAndWorkshopController.Instance?.Phrase("p-76");
        }

        public void Cogwheel()
        {
            seq = DOTween.Sequence();
            // The renderer is switched on before the fade starts, so the darkening is visible.
            seq.PrependCallback(() =>
            {
                blackScreen.enabled = true;
            });
            // The screen darkens over one second and then disappears at once as the new view is
            // switched in.
            seq.Append(blackScreen.DOFade(1, 1))
                .AppendCallback(() =>
                {
                    blackScreen.enabled = false;
                    blackScreen.color = colorBlackScreenAlpha;
                    // Only the cogwheel parent stays active, and piping, motor and car repair are
                    // hidden.
                    cogwheelManager.transform.parent.gameObject.SetActive(true);
                    pipingManager.transform.parent.gameObject.SetActive(false);
                    brokenMotorManager.transform.parent.gameObject.SetActive(false);
                    carRepairsManager.transform.parent.gameObject.SetActive(false);
                    cogwheelManager.ShowCurrentLevel();
                    pipingManager.HideCurrentLevel();
                    MainRoadAndWorkshopController.Instance?.Phrase("p-73");
                });
        }
        public void Piping()
        {
            seq = DOTween.Sequence();
            seq.PrependCallback(() =>
            {
                blackScreen.enabled = true;
            });
            seq.Append(blackScreen.DOFade(1, 1))
                .AppendCallback(() =>
                {
                    blackScreen.enabled = false;
                    blackScreen.color = colorBlackScreenAlpha;
                    // The mirror of Cogwheel: only the piping parent stays active.
                    pipingManager.transform.parent.gameObject.SetActive(true);
                    cogwheelManager.transform.parent.gameObject.SetActive(false);
                    brokenMotorManager.transform.parent.gameObject.SetActive(false);
                    carRepairsManager.transform.parent.gameObject.SetActive(false);
                    cogwheelManager.HideCurrentLevel();
                    pipingManager.ShowCurrentLevel();
                    MainRoadAndWorkshopController.Instance?.Phrase("p-72");
                });
        }
        /// <summary>
        /// Switches to the motor hub directly, without a fade. The hood colour comes from
        /// carColour, and newCar true also starts a new motor game.
        /// </summary>
        public void BrokenMotor(bool newCar)
        {
            if(MainRoadAndWorkshopController.Instance != null){
                // Without the road controller the motor is shown green.
                brokenMotorManager.SetHood(MainRoadAndWorkshopController.Instance.carColour);
            }
            else{
                brokenMotorManager.SetHood("green");
            }
            pipingManager.transform.parent.gameObject.SetActive(false);
            cogwheelManager.transform.parent.gameObject.SetActive(false);
            brokenMotorManager.transform.parent.gameObject.SetActive(true);
            carRepairsManager.transform.parent.gameObject.SetActive(false);
            brokenMotorManager.OpenHood();
            if (newCar)
            {
                brokenMotorManager.StartGame();
            }
            cogwheelManager.HideCurrentLevel();
            pipingManager.HideCurrentLevel();
        }
        /// <summary>
        /// Fades to black and then shows the car-repair view with its fix button hidden, and both
        /// puzzles hidden.
        /// </summary>
        public void CarRepair()
        {
            seq = DOTween.Sequence();
            seq.PrependCallback(() =>
            {
                blackScreen.enabled = true;
            });
            seq.Append(blackScreen.DOFade(1, 1))
                .AppendCallback(() =>
                {
                    blackScreen.enabled = false;
                    blackScreen.color = colorBlackScreenAlpha;
                    pipingManager.transform.parent.gameObject.SetActive(false);
                    cogwheelManager.transform.parent.gameObject.SetActive(false);
                    brokenMotorManager.transform.parent.gameObject.SetActive(false);
                    carRepairsManager.transform.parent.gameObject.SetActive(true);
                    carRepairsManager.HideFixMotorButton();
                    cogwheelManager.HideCurrentLevel();
                    pipingManager.HideCurrentLevel();
                });
        }

        private void SetMicrogame()
        {
            // The visit count picks the game: 0 is the motor, 1 the duck, 2 the wires. From 3 on,
            // nothing starts and the count stops rising. Without the road controller the motor
            // game starts.
            int count = MainRoadAndWorkshopController.Instance != null ? MainRoadAndWorkshopController.Instance.CountWorkshop : 0;
            
            if (count == 0)
            {
                BrokenMotor(true);
                // Only this branch checks for the road controller, because count 0 is also the
                // fallback when the controller is missing.
                if (MainRoadAndWorkshopController.Instance != null)
                    MainRoadAndWorkshopController.Instance.CountWorkshop += 1;
            }
            else if (count == 1)
            {
                GetDuck();
                // A count of 1 or 2 can only come from the road controller, so it is present here.
                MainRoadAndWorkshopController.Instance.CountWorkshop += 1;
            }
            else if (count == 2)
            {
                GetColoredWires();                
                MainRoadAndWorkshopController.Instance.CountWorkshop += 1;
            }
        }
    }
}
