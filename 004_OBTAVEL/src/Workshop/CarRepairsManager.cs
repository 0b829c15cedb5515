/*
 * Runs the workshop round. StartNewGame stores the task count, and one second later GetNewCar
 * picks a random car, breaks its motor, sends it to parking and plays a greeting. On arrival,
 * MakeOrder either shows the fix-motor button, whose press is passed on through
 * FixMotorButtonPressedEvent, or goes straight to MotorFixed, which cheers the driver and after
 * two seconds drives the car off, disables it and raises GameOverEvent. Separately, dropped broken
 * parts are counted into the trashcan until the panel of new parts opens. Part buttons load a kit
 * sprite into the shared NewDetailController, which is fitted when released near a matching slot.
 * Every handler reads the current car field.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;
using UnityEngine.UI;
using System.Linq;

namespace Workshop
{
    public class CarRepairsManager : MonoBehaviour
    {
        [SerializeField] private List<Car> cars;
        [SerializeField] Trashcan trashcan;
        /// <summary>
        /// World-space distance from the trashcan within which a dropped broken part counts as
        /// thrown away.
        /// </summary>
        [SerializeField] float radiusTrashcan;
        [SerializeField] Text money;
        [SerializeField] KitDetails[] kits;
        [SerializeField] PanelController panel;
        [SerializeField] NewDetailController newDetail;
        [SerializeField] ChooseDetail[] ButtonsDetails;
        [SerializeField] SpriteTouchHandler ButtonFixMotor;
        [SerializeField] int reward;
        [SerializeField] bool audioPlay;

        /// <summary>
        /// The button whose part is being dragged; it stays at zero scale during the drag and is
        /// set to null once the part is fitted.
        /// </summary>
        ChooseDetail currentButtonNewDetailPanel;
        KitDetails kit;
        Car car;

        const string newDetailTag = "newDetail";
        const string brokenDetailTag = "brokenDetail";

        Sequence seq;

        /* Кол-во заданий в игре */
        int tasks;
        /// <summary>
        /// The number of broken parts dropped in the trashcan for the current car; reset to zero
        /// when the panel opens.
        /// </summary>
        int quantityDetailsInTrashcan;

        public System.Action GameOverEvent;
        public System.Action<bool> FixMotorButtonPressedEvent;

        /// <summary>
        /// Assigned in Awake, so Instance is null before any manager has woken.
        /// </summary>
        private static CarRepairsManager instance;

        public static CarRepairsManager Instance { get { return instance; } }

        public int Tasks { get => tasks; }
        public Car Car { get => car; }

        /// <summary>
        /// True while a new part is being dragged, which makes ChooseDetail reject other buttons.
        /// </summary>
        bool chooseDetail;
        /// <summary>
        /// Lets GetNewCar skip the greeting for the first car when audioPlay is set.
        /// </summary>
        bool firstStart;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            firstStart = true;
        }

        #region Delegate
        private void OnEnable()
        {
            // Every car in the list is wired, not just the current one, and the handlers always
            // act on the car field rather than on the sender.
            foreach (Car c in cars)
            {
                c.Order += MakeOrder;
                c.CarLeft += CarMoveAway;
            }

            foreach (Car c in cars)
            {
                foreach (DetailsController dc in c.brokenDetails)
                {
                    dc.TouchUpEvent += ControllerBrokenDetail;
                }
            }

            foreach (ChooseDetail c in ButtonsDetails)
            {
                c.ButtonPress += ChooseDetail;
                c.TouchUpEvent += ControllerNewDetail;
            }

            ButtonFixMotor.ObjTouchUp += FixMotorButton;
        }

        private void OnDisable()
        {
            foreach (Car c in cars)
            {
                c.Order -= MakeOrder;
                c.CarLeft -= CarMoveAway;
            }

            foreach (Car c in cars)
            {
                foreach (DetailsController dc in c.brokenDetails)
                {
                    dc.TouchUpEvent -= ControllerBrokenDetail;
                }
            }

            foreach (ChooseDetail c in ButtonsDetails)
            {
                c.ButtonPress -= ChooseDetail;
                c.TouchUpEvent -= ControllerNewDetail;
            }

            ButtonFixMotor.ObjTouchUp -= FixMotorButton;
        }
        #endregion

        /// <summary>
        /// Получаем кол-во заданий игры
        /// </summary>
        /// <param name="tasks"></param>
        public void StartNewGame(int tasks)
        {
            this.tasks = tasks;
            // GetNewCar runs one second later through a DOTween delayed call.
            DOVirtual.DelayedCall(1f, GetNewCar);
        }

        public void ControllerBrokenDetail(DetailsController controller)
        {
            // Measured from the part's position at touch-up.
            float distance = Vector3.Distance(controller.transform.position, trashcan.transform.position);

            if (distance <= radiusTrashcan)
            {
                // Integer Range excludes its upper bound, giving the sounds trash_1 to trash_3.
                int randInt = UnityEngine.Random.Range(1, 4);
                AudioController.PlaySound("trash_" + randInt.ToString(), StreamGroup.FX);

                controller.HideObj(trashcan.transform.position);
                quantityDetailsInTrashcan += 1;
                // For example, with two broken parts the second drop reaches 2 >= 2. One second
                // later the counter resets, the trashcan hides, the new-parts panel opens and the
                // car's part sprites shrink to zero.
                if (quantityDetailsInTrashcan >= car.QuantityBrokenDetails)
                {
                    DOVirtual.DelayedCall(1f, delegate
                    {
                        quantityDetailsInTrashcan = 0;
                        trashcan.HideTrashcan();
                        panel.ShowPanel();
                        AudioController.PlaySound("n-49", StreamGroup.VOICE);
                        car.HideAllBrokenDetails();
                    });
                }

                // onCar false marks the slot as empty, which ControllerNewDetail requires before
                // fitting a replacement there.
                controller.onCar = false;
            }
            else
            {
                // A drop outside the radius sends the part back to its slot.
                controller.TurnBack();
            }
        }
        private void ControllerNewDetail()
        {
            newDetail.StopDrag();

            bool sendBack = true;
            foreach (DetailsController dc in car.brokenDetails)
            {
                // A slot is a target when the dragged part lies within 2 units of its resting
                // position and has the same type.
                float distance = Vector3.Distance(newDetail.transform.position, dc.StartPosition);
                // A matching slot whose part is not broken rejects the drop; breaking out here
                // leaves sendBack true, so the part returns.
                if (distance <= 2 && newDetail.Type == dc.type && !dc.broken)
                {
                    AudioController.PlaySound("Error", StreamGroup.FX);
                    // показать деталь менять не надо, она в порядке
                    print("Данная деталь в порядке и замене не подлежит");
                    break;
                }

                // A replacement fits only a slot whose broken part was thrown into the trashcan; a
                // broken part still on the car blocks it.
                if (distance <= 2f && newDetail.Type == dc.type && !dc.onCar)
                {
                    //установить новую деталь
                    sendBack = false;

                    currentButtonNewDetailPanel = null;
                    dc.onCar = true;
                    dc.broken = false;
                    // The part is snapped to the slot before TurnBack is called on it, and the
                    // skeleton shows the intact attachment in its place.
                    newDetail.transform.position = dc.StartPosition;

                    newDetail.TurnBack();
                    car.ShowNewDetail(newDetail.Type);
                    chooseDetail = false;
                    break;
                }
            }

            // Runs on every drop, whether or not a part was fitted; the car leaves once none of
            // its parts is flagged broken.
            bool allWell = true; 
            //проверить, все ли сломанные детали на машине
            foreach (DetailsController dc in car.brokenDetails)
            {
                if (dc.broken)
                {
                    print(dc.name);
                    allWell = false;
                    break;
                }
            }
            //деталь можно отпустить на любом из выделеных обпастей
            if (allWell)
            {
                //все нормально, уезжает машина
                panel.HidePanel();
                // Uses Car's parameterless MoveAway, which also hides the part sprites.
                car.MoveAway();

                //вощвращаем кнопки
                foreach (ChooseDetail cd in ButtonsDetails)
                {
                    // All buttons are restored to full size for the next car.
                    if (cd.transform.localScale != Vector3.one)
                    {
                        cd.transform.localScale = Vector3.one;
                    }
                }
            }
            //если деталь отпустили не на обпасти отпущенных деталей, то простот ее вернуть на место
            if (sendBack)
            {
                // A miss or a rejected drop returns the part, clears chooseDetail so another
                // button can be picked, and shows the hidden button again.
                newDetail.TurnBack();
                chooseDetail = false;

                if(currentButtonNewDetailPanel != null)
                    currentButtonNewDetailPanel.transform.localScale = Vector3.one;
            }
            
        }

        /// <summary>
        /// Если есть сломаный мотор, то активировать кнопку RepairMotor, в признаке false
        /// </summary>
        void MakeOrder()
        {
            // Only BrokenMotor is checked here. Since GetNewCar always breaks index 2, the
            // fix-motor button path is the one taken for cars started by this class.
            if (car.BrokenMotor)
            {
                ButtonFixMotor.gameObject.SetActive(true);
                AudioController.PlaySound("n-42", StreamGroup.VOICE);
            }
            else
            {
                MotorFixed();
            }
        }

        /// <summary>
        /// Cheers the driver, then the car leaves two seconds later through CarMoveAway.
        /// </summary>
        public void MotorFixed()
        {
            car.HappyDriverInCar();
            car.DriverWaving();

            DOVirtual.DelayedCall(2f, delegate
            {
                CarMoveAway();
            });
        }

        void FixMotorButton(SpriteTouchHandler obj)
        {
            // The button hides on release and the press is reported with true; HideFixMotorButton
            // also stops the smoke.
            ButtonFixMotor.gameObject.SetActive(false);

            if (FixMotorButtonPressedEvent != null)
                FixMotorButtonPressedEvent(true);
        }

        public void HideFixMotorButton()
        {
            ButtonFixMotor.gameObject.SetActive(false);
            car.HideSmoke();
        }

        /// <summary>
        /// Получаем новую машину
        /// </summary>
        void GetNewCar()
        {
            // With no cars, nothing happens.
            if (cars.Count == 0)
                return;

            // The upper bound is exclusive, so with 3 cars rand is 0, 1 or 2; the same car can be
            // drawn twice in a row.
            int rand = UnityEngine.Random.Range(0, cars.Count);
            car = cars[rand];

            List<int> brokenIndices = new List<int>();

            // Only index 2, the motor, is broken here, so QuantityBrokenDetails is 1 for every car
            // set up by this method.
            brokenIndices.Add(2);

            // With audioPlay set, the first car arrives silently and later cars get a greeting;
            // without it, every car gets one.
            if (audioPlay)
            {
                if (!firstStart)
                {
                    newClientAudio();
                }
                else
                {
                    firstStart = false;
                }
            }
            else
            {
                newClientAudio();
            }

            // Damage is set before GetCar, so BrokenMotor is ready when the arrival Order reaches
            // MakeOrder.
            car.SetBrokenDetails(brokenIndices);
            car.GetCar();
            car.SadDriverInCar();
        }

        /// <summary>
        /// Машина покидает магазин 
        /// </summary>
        void CarMoveAway()
        {
            // The callback disables the car and raises GameOverEvent before CarBase snaps the car
            // back to start and fires CarLeft.
            car.MoveAway("Riding", delegate
            {
                car.gameObject.SetActive(false);

                if (GameOverEvent != null)
                    GameOverEvent();
            });
        }

        /// <summary>
        /// Выбираем деталь
        /// </summary>
        /// <param name="detail"></param>
        void ChooseDetail(ChooseDetail detail)
        {
            // Takes the first kit whose KitId matches the car; if none matches, kit keeps its
            // previous value, which is null before any match.
            foreach (KitDetails k in kits)
            {
                if (k.KitId == car.CarrId)
                {
                    kit = k;
                    break;
                }
            }

            // DetailID is expected as "<carId>-<part>", for example a car id followed by "-door";
            // without a '-', idParts[1] throws.
            string[] idParts = detail.DetailID.Split('-');

            // Refused when the button belongs to another car or a part is already being dragged;
            // either case plays a mistake sound.
            if (idParts[0] == car.CarrId && !chooseDetail)
            {
                chooseDetail = true;
                // An unknown part name leaves the previous sprite and type on newDetail but still
                // starts the drag.
                switch (idParts[1])
                {
                    case "trunk":
                        newDetail.Ren.sprite = kit.Trunk;
                        newDetail.Type = DetailType.trunk;
                        break;
                    case "roof":
                        newDetail.Ren.sprite = kit.Roof;
                        newDetail.Type = DetailType.roof;
                        break;
                    case "hood":
                        newDetail.Ren.sprite = kit.Hood;
                        newDetail.Type = DetailType.hood;
                        break;
                    case "bottom":
                        newDetail.Ren.sprite = kit.Bottom;
                        newDetail.Type = DetailType.bottom;
                        break;
                    case "door":
                        newDetail.Ren.sprite = kit.Door;
                        newDetail.Type = DetailType.door;
                        break;
                }
                newDetail.StartDrag();

                currentButtonNewDetailPanel = detail;
                // The button disappears while its part is being dragged.
                detail.transform.localScale = Vector3.zero;
            }
            else
            {
                int rand = UnityEngine.Random.Range(1, 4);
                AudioController.PlaySound("mistake_" + rand.ToString(), StreamGroup.FX);
                print("Эта деталь не подходит, для этой машины");
            }
        }

        void newClientAudio()
        {
            // Range(0, 3) yields 0, 1 or 2, so one of the three greetings always plays.
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    playAudio("n-17");
                    break;
                case 1:
                    playAudio("n-18");
                    break;
                case 2:
                    playAudio("n-19");
                    break;
            }
        }

        void playAudio(string name)
        {
            AudioController.PlaySound(name, StreamGroup.VOICE);
        }
    }
}
