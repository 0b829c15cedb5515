/*
 * Runs one engine-repair round. Reset picks the next broken part in a fixed order, marks it and
 * pulses its outline; a broken motor or battery first needs its cogwheel or piping mini-game. When
 * both mini-games are finished, TryStartPlayPazleGame enables the broken part and shows the
 * trashcan. Trashing it shows the panel of new-part buttons, and fitting the matching part ends
 * the round through GameOverEvent. The age read in OnEnable selects the input: at age 2 parts move
 * by themselves on a tap, at age 5 the player drags them.
 */
using OBTAVEL;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Workshop
{
    public class BrokenMotorManager : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer brokenMotorCarColor;
        [SerializeField]
        private ParticleSystem smoke;
        [SerializeField]
        private ParticleSystem sparks_rain;
        [SerializeField]
        private ParticleSystem stars;
        [SerializeField]
        private ParticleSystem wellDone;
        [SerializeField]
        private DetailController[] details;
        [SerializeField]
        private NewDetail newDetail;
        [SerializeField]
        private DetailController brokenDetail;
        [SerializeField]
        private Trashcan trashcan;
        [SerializeField]
        private PanelController panel;
        [SerializeField]
        private ChooseDetail[] buttons;
        [SerializeField]
        private SpriteTouchHandler fixMotor;
        [SerializeField]
        private SpriteTouchHandler fixWire;
        [SerializeField]
        private Animator hood;
        [SerializeField]
        private CogwheelManager cog;
        [SerializeField]
        private PipingManager piping;
        [SerializeField]
        private Color helpDetailColor;
        [SerializeField]
        private SpriteRenderer[] helpDetailsSpriteRenderer;
        [SerializeField]
        private SpriteRenderer[] lightBrokenDetailSpriteRenderer;
        [SerializeField]
        private Sprite[] helpDetailImage;
        [SerializeField]
        private Sprite[] lightBrokenDetailImage;
        [SerializeField]
        private Sprite[] spritesCarColours;
        [SerializeField]
        private Animator[] animsHoods;
        [SerializeField]
        private EasyTouch easyTouch;

        /// <summary>
        /// Set when the last button press was for an intact part. While it is set,
        /// CheckPositionNewDetail returns at once. Every button press clears it first.
        /// </summary>
        private ChooseDetail UnbrokenDetail;

        /// <summary>
        /// Reset sets both flags to true and lowers only the one for a broken motor or battery. The
        /// puzzle starts only when both are true again.
        /// </summary>
        private bool fixMotorFinished;
        private bool fixWireFinished;

        private bool newCar;

        private Sequence seq;

        /// <summary>
        /// The button whose new part is currently out. Its scale is zero meanwhile and goes back to
        /// one if the fit fails.
        /// </summary>
        ChooseDetail currentDetail;

        /// <summary>
        /// The button for this round's broken part; ShowHelpNewDetails pulses it.
        /// </summary>
        ChooseDetail brokenDetailButton;

        Tween tween;

        public Action CogwheelGame;
        public Action PipingGame;
        public Action GameOverEvent;
        /// <summary>
        /// The fixed order in which rounds pick the broken part. GetBrokenEngineDetail indexes it
        /// with a shared counter.
        /// </summary>
        private string[] detail = { "motor", "battery", "filter1", "filter2", "water1", "water2" };

        public SpriteRenderer BrokenMotorCarColor
        {
            get { return brokenMotorCarColor; }
            set { brokenMotorCarColor = value; }
        }

        public void StartGame()
        { 
            // Turns on 2D collider picking so that the sprite parts receive gestures.
            easyTouch.enable2D = true;
            AudioController.PlaySound("OpenOldBrokenHood", StreamGroup.FX);
            OpenHood();
            Reset();
        }

        void OnEnable()
        {
            // Handlers are chosen by age only when the object is enabled. Any other age gets just
            // the button-press and fix handlers.
            if (LevelWorkshopController.Instance.GetAge() == 2)
            {
                newDetail.OnPosition += OnNewDetailInPosition;

                foreach (DetailController item in details)
                {
                    item.FingerUp += OnBrokenDetailFingerUp;
                }
            }

            if (LevelWorkshopController.Instance.GetAge() == 5)
            {
                foreach (DetailController item in details)
                {
                    item.FingerUp += CheckPositionBrokenDetail;
                    item.FingerDown += CanMoveBrokenDetailOnFinger;
                }

                foreach (ChooseDetail item in buttons)
                {
                    item.TouchUpEvent += CheckPositionNewDetail;
                }
            }

            foreach (ChooseDetail item in buttons)
            {
                item.ButtonPress += PressButtonNewDetailPanel;
            }


            fixMotor.ObjTouchUp += GoToCogwheel;
            fixWire.ObjTouchUp += GoToPiping;
        }



        void OnDisable()
        {
            // Every handler is removed whatever the age. Removing a delegate that was never added
            // does nothing in C#, so one teardown covers both branches.
            newDetail.OnPosition -= OnNewDetailInPosition;

            foreach (DetailController item in details)
            {
                item.FingerUp -= OnBrokenDetailFingerUp;
                item.FingerUp -= CheckPositionBrokenDetail;
                item.FingerDown -= CanMoveBrokenDetailOnFinger;
            }

            foreach (ChooseDetail item in buttons)
            {
                item.TouchUpEvent -= CheckPositionNewDetail;
                item.ButtonPress -= PressButtonNewDetailPanel;
            }


            fixMotor.ObjTouchUp -= GoToCogwheel;
            fixWire.ObjTouchUp -= GoToPiping;
        }

        public void OpenHood()
        {
            hood.SetTrigger("open");
        }

        private void CloseHood()
        {
            AudioController.PlaySound("CloseHood", StreamGroup.FX);
            hood.SetTrigger("close");
        }

        private void CanMoveBrokenDetailOnFinger (DetailController controller)
        {
            // At age 5, finger down makes the part follow the pointer.
            controller.Focus = true;
        }

        /// <summary>
        /// For age 2, releasing a finger on a part sends it straight to the trashcan. The arrival
        /// handler is attached once and stays on that part until it reaches the trashcan.
        /// </summary>
        private void OnBrokenDetailFingerUp (DetailController controller)
        {
            brokenDetail = controller;

            brokenDetail.OnPosition -= OnBrokenDetailInPosition;
            brokenDetail.OnPosition += OnBrokenDetailInPosition;

            brokenDetail.MoveTo(trashcan.transform.position);


        }

        private void OnBrokenDetailInPosition ()
        {
            // The int overload of Range excludes its upper bound, so r is 1, 2 or 3 and picks one
            // of three trash sounds.
            int r = UnityEngine.Random.Range(1, 4);
            AudioController.PlaySound("trash_" + r.ToString(), StreamGroup.FX);
            brokenDetail.HideObj(trashcan.transform.position);
            brokenDetail.OnPosition -= OnBrokenDetailInPosition;

            // Only a part that is both broken and still visible blocks the round. Intact parts and
            // trashed ones do not.
            bool allBrokenTrashed = true;
            foreach (DetailController item in details)
            {
                if (!item.Hide && item.Broken)
                {
                    allBrokenTrashed = false;
                    break;
                }
            }

            if (allBrokenTrashed)
            {
                // One second later, with the last argument making the delay ignore time scale, the
                // trashcan hides. Every button pressed earlier, which was shrunk to zero, returns
                // to unit scale, and the panel opens.
                DOVirtual.DelayedCall(1f, () =>
                {
                    trashcan.HideTrashcan();
                    foreach (ChooseDetail item in buttons)
                    {
                        if(item.transform.localScale != Vector3.one)
                        {
                            item.transform.localScale = Vector3.one;
                        }
                    }
                    panel.ShowPanel();
                },true);
            }

            // Cleared so that the next tap sets a fresh target.
            brokenDetail = null;
        }



        private void OnNewDetailInPosition()
        {
            bool detailFitted = false;

            foreach (DetailController item in details)
            {

                // Runs at age 2 after the new part reaches the slot. A match needs the same name
                // and a part still in the puzzle. TurnBackAsNew clears PlayPazleGame, so a fitted
                // slot cannot match again.
                if (newDetail.CurrentDetailName == item.DetailName && item.PlayPazleGame)
                {
                    currentDetail.hiden = true;
                    item.TurnBackAsNew();
                    hideLightBrokenDetail(item.DetailName);
                    detailFitted = true;
                }
            }


            // On a mismatch the pressed button reappears and can be tried again.
            if (!detailFitted && currentDetail != null)
            {
                currentDetail.transform.localScale = Vector3.one;
                currentDetail = null;
            }

            // A trashed part stays hidden until TurnBackAsNew, so this holds only once every
            // trashed part has been replaced.
            bool allDetailsInPlace = true;
            foreach (DetailController item in details)
            {
                if (item.Hide)
                {
                    allDetailsInPlace = false;
                    break;
                }
            }
            if (allDetailsInPlace)
            {
                panel.HidePanel();
                newDetail.StopDrag();
                newDetail.gameObject.SetActive(false);
                gameOverWaterOil();
            }

            // The new part is stopped and put away after every attempt, whether it fitted or not.
            newDetail.StopDrag();
            newDetail.gameObject.SetActive(false);
        }

        private void CheckPositionBrokenDetail(DetailController controller)
        {
            // Distance is measured in 2D, ignoring z. A release within 2 world units of the
            // trashcan trashes the part; otherwise it tweens home.
            float distance = Vector2.Distance(controller.transform.position, trashcan.transform.position);
            if (distance < 2)
            {
                int r = UnityEngine.Random.Range(1, 4);
                AudioController.PlaySound("trash_" + r.ToString(), StreamGroup.FX);
                controller.HideObj(trashcan.transform.position);
            }
            else
            {
                controller.TurnBack();
            }
            bool allBrokenTrashed = true;
            foreach (DetailController item in details)
            {
                if (!item.Hide && item.Broken)
                {
                    allBrokenTrashed = false;
                    break;
                }
            }

            if (allBrokenTrashed)
            {
                DOVirtual.DelayedCall(1f, () =>
                {
                    trashcan.HideTrashcan();
                    foreach (ChooseDetail item in buttons)
                    {
                        if (item.transform.localScale != Vector3.one)
                        {
                            item.transform.localScale = Vector3.one;
                        }
                    }
                    panel.ShowPanel();
                },true);
            }
        }

        private void CheckPositionNewDetail ()
        {
            // A press on an intact part showed no new part, so nothing is checked and nothing is
            // put away.
            if (UnbrokenDetail != null)
            {
                return;
            }
            bool detailFitted = false;

            foreach (DetailController item in details)
            {
                // At age 5 the new part must be released within 1 unit of a slot's home position
                // and match that slot. For a slot at (0,0), a release at (0.6,0.6) is about 0.85
                // away and fits, while one at (1,0.5) is about 1.12 away and fails.
                float distance = Vector2.Distance(item.StartPosition, newDetail.transform.position);

                if (distance < 1)
                {
                    if (newDetail.CurrentDetailName == item.DetailName && item.PlayPazleGame)
                    {
                        currentDetail.hiden = true;
                        item.TurnBackAsNew();
                        hideLightBrokenDetail(item.DetailName);
                        detailFitted = true;
                    }
                }
            }

            if (!detailFitted && currentDetail != null)
            {
                currentDetail.transform.localScale = Vector3.one;
                currentDetail = null;
            }

            bool allDetailsInPlace = true;
            foreach (DetailController item in details)
            {
                if (item.Hide)
                {
                    allDetailsInPlace = false;
                    break;
                }
            }
            if (allDetailsInPlace)
            {
                panel.HidePanel();
                newDetail.StopDrag();
                newDetail.gameObject.SetActive(false);
                gameOverWaterOil();
            }

            newDetail.StopDrag();
            newDetail.gameObject.SetActive(false);
        }

        private void waterOilPanelShowed()
        {
            AudioController.PlaySound("n-47", StreamGroup.VOICE);
            foreach (ChooseDetail item in buttons)
            {
                // Puts each button back at its recorded start position and clears its hiden flag.
                item.transform.localPosition = item.StartPosition;
                item.hiden = false;
            }
        }

        private void gameOverWaterOil()
        {
            // Stars and sound play and the hood closes at once. GameOverEvent fires 2 seconds
            // later, ignoring time scale.
            congratulation();
            CloseHood();
            DOVirtual.DelayedCall(2f, () =>
            {
                if (GameOverEvent != null)
                {
                    GameOverEvent();
                }
            }, true);
        }

        public void TryStartPlayPazleGame()
        {
            // Hides the button of each mini-game that is finished, so it cannot be tapped again.
            if (fixMotorFinished && fixMotor.gameObject.activeSelf)
            {
                fixMotor.gameObject.SetActive(false);
            }
            if (fixWireFinished && fixWire.gameObject.activeSelf)
            {
                fixWire.gameObject.SetActive(false);
            }


            if (fixMotorFinished && fixWireFinished)
            {
                foreach (var item in details)
                {
                    // Only broken parts get PlayPazleGame, so intact parts keep ignoring touches.
                    if (item.Broken)
                    {
                        item.PlayPazleGame = true;
                    }
                }

                DOVirtual.DelayedCall(1, () => {
                    trashcan.ShowTrashcan();

                    AudioController.PlaySound("n-45", StreamGroup.VOICE);
                }, true);
            }
        }

        /// <summary>
        /// Matches the pressed button to its part by DetailID. For a broken part, the button
        /// shrinks to zero and the new part appears at the button, keeping its own z. At age 5 the
        /// player then drags it; otherwise it moves itself to the broken slot and arrival runs
        /// OnNewDetailInPosition. For an intact part, the button is remembered so that the next
        /// release check is skipped, and a mistake sound plays.
        /// </summary>
        public void PressButtonNewDetailPanel(ChooseDetail detail)
        {
            UnbrokenDetail = null;
            foreach (var item in details)
            {
                if (detail.DetailID == item.DetailName)
                {
                    if (item.Broken)
                    {
                        currentDetail = detail;
                        detail.transform.localScale = Vector3.zero;
                        newDetail.transform.position = new Vector3(detail.transform.position.x, detail.transform.position.y, newDetail.transform.position.z);
                        newDetail.gameObject.SetActive(true);
                        newDetail.ChooseNewDetail(detail.DetailID);
                        if (LevelWorkshopController.Instance.GetAge() == 5)
                        {
                            newDetail.StartDrag();
                        }
                        else
                        {
                            foreach (DetailController i in details)
                            {
                                if (newDetail.CurrentDetailName == i.DetailName && i.PlayPazleGame)
                                {
                                    newDetail.MoveInPos(i.transform.position);
                                }
                            }
                        }
                    }
                    else
                    {
                        UnbrokenDetail = detail;
                        // Range(1, 4) with ints gives 1, 2 or 3.
                        AudioController.PlaySound("mistake_" + UnityEngine.Random.Range(1, 4), StreamGroup.FX);
                    }
                }
            }
        }

        private void Reset()
        {
            foreach (var item in details)
            {
                item.PlayPazleGame = false;
            }

            // Advances the shared counter, so each Reset takes the next part in the fixed order.
            string randomBrokenDetail = GetBrokenEngineDetail();

            // Both mini-games count as finished unless the chosen part is the motor or the
            // battery.
            fixMotorFinished = true;
            fixWireFinished = true;
            bool motorBroken = false;
            foreach (var item in details)
            {
                item.PlayPazleGame = false;

                if (randomBrokenDetail != item.DetailName)
                {
                    item.AssignDetail(false);
                }
                else
                {
                    item.AssignDetail(true);
                    // Starts the endless pulsing outline on the broken part's slot.
                    setImage(randomBrokenDetail, lightBrokenDetailImage, false);

                    if (item.DetailName == "motor")
                    {
                        cog.SetLevel(LevelWorkshopController.Instance.GetAge(), true, 0);
                        cog.HideCurrentLevel();
                        fixMotor.gameObject.SetActive(true);
                        fixMotorFinished = false;
                        motorBroken = true;
                        smoke.Play();

                    }
                    if (item.DetailName == "battery")
                    {
                        piping.SetLevel(true, 0);
                        piping.HideCurrentLevel();
                        fixWire.gameObject.SetActive(true);
                        fixWireFinished = false;
                        motorBroken = true;
                        sparks_rain.Play();

                    }
                }
            }
            // With neither the motor nor the battery broken, no mini-game is needed and the puzzle
            // starts at once.
            if (!motorBroken)
            {
                TryStartPlayPazleGame();
                MainRoadAndWorkshopController.Instance.Phrase("p-74");
            }
            foreach (ChooseDetail item in buttons)
            {
                // Every button is parked at x 1180 first, so the buttons not placed below stay
                // outside the four visible slots.
                item.transform.localPosition = new Vector3(1180, item.transform.localPosition.y, item.transform.localPosition.z);
            }

            // rnd is 0 to 3 and picks the slot for the broken part's button. Slot x is i*220+80,
            // which gives 80, 300, 520 or 740; for example, rnd 2 places it at 520.
            int rnd = UnityEngine.Random.Range(0, 4);

            foreach (ChooseDetail i in buttons)
            {
                if (randomBrokenDetail == i.DetailID)
                {
                    int posX = rnd * 220 + 80;
                    i.transform.localPosition = new Vector3(posX, i.transform.localPosition.y, i.transform.localPosition.z);
                    brokenDetailButton = i;
                    break;
                }
            }

            Queue<ChooseDetail> notBrokenDetailButton = new Queue<ChooseDetail>();

            // Queues the first three buttons in array order, skipping the broken one. The loop
            // reads buttons[0] to buttons[5], so the array needs at least six entries.
            for (int i = 0; i < 6; i++)
            {
                if (notBrokenDetailButton.Count == 3)
                {
                    break;
                }
                if (buttons[i].DetailID == randomBrokenDetail)
                {
                    continue;
                }
                else
                {
                    notBrokenDetailButton.Enqueue(buttons[i]);
                }
            }

            // Fills the other three slots in order. With rnd 2, slots 0, 1 and 3 at x 80, 300 and
            // 740 get the first, second and third queued buttons.
            for (int i = 0; i < 4; i++)
            {
                if (i == rnd)
                {
                    continue;
                }
                else
                {
                    int posX = i * 220 + 80;
                    ChooseDetail notActiveB = notBrokenDetailButton.Dequeue();
                    notActiveB.transform.localPosition = new Vector3(posX, buttons[i].transform.localPosition.y, buttons[i].transform.localPosition.z);
                }

            }
        }

        private void GoToCogwheel(SpriteTouchHandler obj)
        {
            // The flag is set and the button hidden before control passes to the mini-game
            // listener.
            fixMotorFinished = true;
            fixMotor.gameObject.SetActive(false);
            if (CogwheelGame != null)
            {
                CogwheelGame();
            }
        }

        private void GoToPiping(SpriteTouchHandler obj)
        {
            fixWireFinished = true;
            fixWire.gameObject.SetActive(false);
            if (PipingGame != null)
            {
                PipingGame();
            }
        }

        public void EditorWaterOil()
        {
            // Hides both fix buttons and stops the smoke and sparks without changing the finished
            // flags.
            fixMotor.gameObject.SetActive(false);
            fixWire.gameObject.SetActive(false);
            smoke.Stop();
            sparks_rain.Stop();
        }

        private void SetColorHood(Sprite color, Animator hood)
        {
            // The hood parameter shadows the field. The previous hood is deactivated, the new one
            // is activated and stored, and OpenHood and CloseHood then drive it.
            brokenMotorCarColor.sprite = color;
            if (this.hood != null)
            {
                this.hood.gameObject.SetActive(false);
            }

            hood.gameObject.SetActive(true);
            this.hood = hood;
        }

        private void congratulation()
        {
            stars.Play();
            wellDone.Play();
            AudioController.PlaySound("StarsSound", StreamGroup.FX);
        }

        void setImage(string detailName, Sprite[] arrayImage, bool helpColor)
        {
            // Finds the outline renderer whose GameObject name equals detailName, then the sprite
            // of the same name in arrayImage. It applies that sprite, starts an endless 1.1 scale
            // yoyo and sets the tint. If nothing matches, nothing changes.
            SpriteRenderer spriteRenderer = null;

            for (int i = 0; i < lightBrokenDetailSpriteRenderer.Length; i++)
            {
                if (lightBrokenDetailSpriteRenderer[i].name == detailName)
                {
                    spriteRenderer = lightBrokenDetailSpriteRenderer[i];
                    break;
                }
            }

            for (int i = 0; i < arrayImage.Length; i++)
            {
                if (spriteRenderer != null && arrayImage[i].name == spriteRenderer.name)
                {
                    spriteRenderer.sprite = arrayImage[i];
                    spriteRenderer.transform.DOScale(1.1f, 1.0f).SetLoops(-1,LoopType.Yoyo);
                    if (helpColor)
                    {
                        spriteRenderer.color = helpDetailColor;
                    }
                    else
                    {
                        spriteRenderer.color = new Color(1, 1, 1, 1);
                    }
                    break;
                }
            }
        }

        void hideLightBrokenDetail(string detailName)
        {
            for (int i = 0; i < lightBrokenDetailSpriteRenderer.Length; i++)
            {
                // Blanks the outline sprite of the slot with that name, so it no longer shows.
                if (lightBrokenDetailSpriteRenderer[i].name == detailName)
                {
                    lightBrokenDetailSpriteRenderer[i].sprite = null;
                    break;
                }
            }
        }

        public void ShowHelpNewDetails()
        {
            if (brokenDetailButton != null)
            {
                // The previous pulse is killed first, so two tweens never drive the same scale.
                if (tween != null && tween.IsPlaying())
                {
                    tween.Kill();
                }
                tween = null;
                tween = brokenDetailButton.transform.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        }

        public void HideHelpNewDetails()
        {
            if (tween != null && tween.IsPlaying())
            {
                tween.Kill();
                // The button shrinks back to 1 over half a second, but only if a pulse was
                // running.
                brokenDetailButton.transform.DOScale(1.0f, 0.5f);
            }
        }

        private string GetBrokenEngineDetail()
        {
            // The index is the counter's value before it is incremented: 0 gives "motor" and 1
            // gives "battery". The counter lives on MainRoadAndWorkshopController, so it carries
            // across rounds and must stay below six.
            int index = MainRoadAndWorkshopController.Instance.CountBrokenMotor;
            MainRoadAndWorkshopController.Instance.CountBrokenMotor++;
            return detail[index];
        }

        public void SetHood(string colour)
        {
            // Matches on the colour prefix, so "orange" and "orange_2" both select index 0. Any
            // other prefix leaves the hood unchanged.
            if (colour.StartsWith("orange"))
            {
                SetColorHood(spritesCarColours[0], animsHoods[0]);
            }
            else if (colour.StartsWith("blue"))
            {
                SetColorHood(spritesCarColours[1], animsHoods[1]);
            }
            else if (colour.StartsWith("green"))
            {
                SetColorHood(spritesCarColours[2], animsHoods[2]);
            }
            else if (colour.StartsWith("red"))
            {
                SetColorHood(spritesCarColours[3], animsHoods[3]);
            }
        }

        public void AutoplayTapOnButtonDetail()
        {
            // Does what PressButtonNewDetailPanel does for every button whose part is broken,
            // without the mistake branch.
            for (int i = 0; i < buttons.Length; i++)
            {
                foreach (var item in details)
                {
                    if (buttons[i].DetailID == item.DetailName)
                    {
                        if (item.Broken)
                        {
                            currentDetail = buttons[i];
                            buttons[i].transform.localScale = Vector3.zero;
                            newDetail.transform.position = new Vector3(buttons[i].transform.position.x, buttons[i].transform.position.y, newDetail.transform.position.z);
                            newDetail.gameObject.SetActive(true);
                            newDetail.ChooseNewDetail(buttons[i].DetailID);
                            if (LevelWorkshopController.Instance.GetAge() == 5)
                            {
                                newDetail.StartDrag();
                            }
                            else
                            {
                                foreach (DetailController j in details)
                                {
                                    if (newDetail.CurrentDetailName == j.DetailName && j.PlayPazleGame)
                                    {
                                        newDetail.MoveInPos(j.transform.position);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void AutoplayTapOnBrokenDetail()
        {
            // Sends each part in the puzzle to the trashcan the way an age 2 tap does, attaching
            // the arrival handler only once.
            foreach (var item in details)
            {
                if (item.PlayPazleGame)
                {
                    brokenDetail = item;
                    brokenDetail.OnPosition -= OnBrokenDetailInPosition;
                    brokenDetail.OnPosition += OnBrokenDetailInPosition;
                    brokenDetail.MoveTo(trashcan.transform.position);
                }
            }
        }

        public void AutoplayGoToCoghwell()
        {
            // Does the same as GoToCogwheel without needing a touch.
            fixMotorFinished = true;
            fixMotor.gameObject.SetActive(false);
            if (CogwheelGame != null)
            {
                CogwheelGame();
            }
        }

        public void AutoplayGoTopiping()
        {
            // Does the same as GoToPiping without needing a touch.
            fixWireFinished = true;
            fixWire.gameObject.SetActive(false);
            if (PipingGame != null)
            {
                PipingGame();
            }
        }
    }
}
