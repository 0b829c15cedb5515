/*
 * The workshop version of the car, which also holds the repair state. SetBrokenDetails first
 * resets the Spine attachments to intact. Then, for each requested index, it swaps in the damaged
 * attachment, marks the matching DetailsController as broken and counts it; the hood index instead
 * flags a broken motor and starts the smoke. While enabled, the car listens to its parts' HoldItem
 * and PutBackItem events to hide or restore a damaged attachment as the part is dragged off and
 * returned, and ShowNewDetail brings back the intact attachment once a replacement is fitted. The
 * car arrives with duration-based timing and switches to idle before raising Order.
 */
using DG.Tweening;
using OBTAVEL;
using System.Collections.Generic;
using UnityEngine;

namespace Workshop
{
    public class Car : CarBase
    {
        /// <summary>
        /// Compared by CarRepairsManager with KitDetails.KitId and with the prefix of a button's
        /// DetailID.
        /// </summary>
        [SerializeField] string carrId;

        [SerializeField] ParticleSystem smoke;
        [SerializeField] Sprite brokenHoodColorSprite;

        [SerializeField] Animator hoodAnimator;
        /// <summary>
        /// The draggable damaged parts; each one's type field links it to a skeleton slot in the
        /// switches below.
        /// </summary>
        public DetailsController[] brokenDetails;

        /// <summary>
        /// The number of indices applied by the last SetBrokenDetails call, duplicates included;
        /// CarRepairsManager compares its trashcan count against it.
        /// </summary>
        int quantityBrokenDetails;
        bool brokenMotor;

        public Animator HoodAnimator { get => hoodAnimator; }
        public Sprite BrokenHoodColorSprite { get => brokenHoodColorSprite; }
        public bool BrokenMotor { get => brokenMotor; }
        public int QuantityBrokenDetails { get => quantityBrokenDetails; }
        public string CarrId { get => carrId; }

        private void OnEnable()
        {
            // Initialize(false) builds the skeleton only if it is not already valid, which
            // SetColor needs before it can walk the slots.
            carAnimation.Initialize(false);
            SetColor();

            // Handlers are added while enabled and removed in OnDisable, so repeated enables do
            // not stack them.
            foreach (DetailsController c in brokenDetails)
            {
                c.HoldItem += HideBrokenDetail;
                c.PutBackItem += ShowBrokenDetail;
            }
        }

        private void OnDisable()
        {
            foreach (DetailsController c in brokenDetails)
            {
                c.HoldItem -= HideBrokenDetail;
                c.PutBackItem -= ShowBrokenDetail;
            }
        }

        /// <summary>
        /// Машина подьезжает к магазину
        /// </summary>
        public override void GetCar()
        {
            // Duration-based, so the trip to parking takes speed seconds whatever the distance. A
            // new random driver is picked here as well as in Start.
            base.GetCar("Riding", "Stopping", false);
            driver.AssignRandomDriver();
        }

        /// <summary>
        /// Машина уезжает на первое место стоянки
        /// </summary>
        public override void MoveAway()
        {
            // Calls the base parameterless MoveAway, which runs the two-argument overload, then
            // hides every part sprite at once.
            base.MoveAway();
            foreach (DetailsController c in brokenDetails)
            {
                c.Ren.enabled = false;
            }
        }

        protected override void MakeOrder()
        {
            // Idle replaces the stopping clip that the base arrival callback set just before,
            // since both use track 0.
            carAnimation.state.SetAnimation(0, "Idle", false);
            base.MakeOrder();
        }

        /// <summary>
        /// Задаем сломанную деталь
        /// </summary>
        /// <param name="brokenIndices"></param> Если выбрать это 0 - сломанное днище, соответственно установится сломанное днище и сломается основное
        public void SetBrokenDetails(List<int> brokenIndices)
        {
            // The counter and motor flag are reset, but this method only ever sets
            // DetailsController.broken to true and never clears it; a part is unmarked only when a
            // replacement is fitted.
            brokenMotor = false;
            quantityBrokenDetails = 0;

            //сбрасываем все детали на машине
            carAnimation.skeleton.SetAttachment(bottom, bottom);
            carAnimation.skeleton.SetAttachment(trunk, trunk);
            carAnimation.skeleton.SetAttachment(hood, hood);
            carAnimation.skeleton.SetAttachment(roof, roof);
            carAnimation.skeleton.SetAttachment(door, door);

            // The damaged variants and the window are cleared, so after this block the skeleton
            // shows only intact parts.
            carAnimation.skeleton.SetAttachment(brokenBottom, null);
            carAnimation.skeleton.SetAttachment(brokenTrunk, null);
            carAnimation.skeleton.SetAttachment(brokenHood, null);
            carAnimation.skeleton.SetAttachment(brokenRoof, null);
            carAnimation.skeleton.SetAttachment(brokenDoor, null);
            carAnimation.skeleton.SetAttachment(window, null);

            // For example, [0, 3] swaps bottom and roof for their damaged attachments and gives a
            // count of 2. An index outside 0–4 is ignored, and a repeated index is counted twice.
            foreach (int index in brokenIndices)
            {
                switch (index)
                {
                    case 0:
                        carAnimation.skeleton.SetAttachment(bottom, null);
                        carAnimation.skeleton.SetAttachment(brokenBottom, brokenBottom);
                        quantityBrokenDetails++;
                        foreach (DetailsController c in brokenDetails)
                        {
                            if (c.type == DetailType.bottom)
                            {
                                c.broken = true;
                            }
                        }
                        break;

                    case 1:
                        carAnimation.skeleton.SetAttachment(trunk, null);
                        carAnimation.skeleton.SetAttachment(brokenTrunk, brokenTrunk);
                        quantityBrokenDetails++;
                        foreach (DetailsController c in brokenDetails)
                        {
                            if (c.type == DetailType.trunk)
                            {
                                c.broken = true;
                            }
                        }
                        break;

                    // Index 2 leaves the hood attachments untouched; the damage shows through the
                    // smoke and the BrokenMotor flag that CarRepairsManager checks on arrival.
                    case 2:
                        quantityBrokenDetails++;
                        brokenMotor = true;
                        smoke.Play();
                        foreach (DetailsController c in brokenDetails)
                        {
                            if (c.type == DetailType.hood)
                            {
                                c.broken = true;
                            }
                        }
                        break;

                    case 3:
                        carAnimation.skeleton.SetAttachment(roof, null);
                        carAnimation.skeleton.SetAttachment(brokenRoof, brokenRoof);
                        quantityBrokenDetails++;
                        foreach (DetailsController c in brokenDetails)
                        {
                            if (c.type == DetailType.roof)
                            {
                                c.broken = true;
                            }
                        }
                        break;

                    case 4:
                        carAnimation.skeleton.SetAttachment(door, null);
                        carAnimation.skeleton.SetAttachment(brokenDoor, brokenDoor);
                        quantityBrokenDetails++;
                        foreach (DetailsController c in brokenDetails)
                        {
                            if (c.type == DetailType.door)
                            {
                                c.broken = true;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// HoldItem handler: clears the damaged attachment of the picked-up part so the dragged
        /// sprite is the only copy visible.
        /// </summary>
        public void HideBrokenDetail(DetailType type)
        {
            switch (type)
            {
                case DetailType.bottom:
                    carAnimation.skeleton.SetAttachment(brokenBottom, null);
                    break;
                case DetailType.door:
                    carAnimation.skeleton.SetAttachment(brokenDoor, null);
                    break;
                case DetailType.roof:
                    carAnimation.skeleton.SetAttachment(brokenRoof, null);
                    break;
                case DetailType.hood:
                    carAnimation.skeleton.SetAttachment(brokenHood, null);
                    break;
                case DetailType.trunk:
                    carAnimation.skeleton.SetAttachment(brokenTrunk, null);
                    break;
            }
        }

        /// <summary>
        /// PutBackItem handler: restores the damaged attachment once the part has flown back.
        /// </summary>
        public void ShowBrokenDetail(DetailType type)
        {
            switch (type)
            {
                case DetailType.bottom:
                    carAnimation.skeleton.SetAttachment(brokenBottom, brokenBottom);
                    break;
                case DetailType.door:
                    carAnimation.skeleton.SetAttachment(brokenDoor, brokenDoor);
                    break;
                case DetailType.roof:
                    carAnimation.skeleton.SetAttachment(brokenRoof, brokenRoof);
                    break;
                case DetailType.hood:
                    carAnimation.skeleton.SetAttachment(brokenHood, brokenHood);
                    break;
                case DetailType.trunk:
                    carAnimation.skeleton.SetAttachment(brokenTrunk, brokenTrunk);
                    break;
            }
        }

        /// <summary>
        /// Shows the intact attachment for a fitted replacement; the damaged one stays hidden from
        /// when it was picked up.
        /// </summary>
        public void ShowNewDetail(DetailType type)
        {
            switch (type)
            {
                case DetailType.bottom:
                    carAnimation.skeleton.SetAttachment(bottom, bottom);
                    break;
                case DetailType.door:
                    carAnimation.skeleton.SetAttachment(door, door);
                    break;
                case DetailType.roof:
                    carAnimation.skeleton.SetAttachment(roof, roof);
                    break;
                case DetailType.hood:
                    carAnimation.skeleton.SetAttachment(hood, hood);
                    break;
                case DetailType.trunk:
                    carAnimation.skeleton.SetAttachment(trunk, trunk);
                    break;
            }
        }

        /// <summary>
        /// Shrinks every part to zero scale; MakeReady restores scale 1.
        /// </summary>
        public void HideAllBrokenDetails()
        {
            foreach (DetailsController c in brokenDetails)
            {
                c.transform.localScale = new Vector3(0, 0, 0);
            }
        }

        #region Smoke
        /// <summary>
        /// Stops the smoke started for a broken motor in SetBrokenDetails.
        /// </summary>
        public void HideSmoke()
        {
            smoke.Stop();
        }
        #endregion
    }
}
