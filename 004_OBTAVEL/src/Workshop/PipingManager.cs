/*
 * Runs one round of the wire puzzle. SetLevel spawns a chosen or random level prefab, places the
 * lamp and background from its LevelInfo, gives each piece the red sprite for its shape and
 * subscribes CheckPiping to every controller's PressPiping. After each turn CheckPiping tests all
 * pieces; on success it plays effects, freezes and unsubscribes the pieces, lights the lamp and
 * after three seconds turns it off and raises GameOverEvent. GameOverEditor ends the round without
 * the check.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

namespace Workshop
{
    public class PipingManager : MonoBehaviour
    {
        /// <summary>
        /// Камера
        /// </summary>
        [SerializeField]
        private Camera cameraMain;

        /// <summary>
        /// Список уровней с соотв. компонентом
        /// </summary>
        [SerializeField]
        private List<LevelInfo> levels;

        /// <summary>
        /// Эффект успешно завершенного уровня
        /// </summary>
        [SerializeField]
        private ParticleSystem wellDone;

        /// <summary>
        /// Эффект успешно завершенного уровня
        /// </summary>
        [SerializeField]
        private ParticleSystem stars;

        /// <summary>
        /// Фон
        /// </summary>
        [SerializeField]
        private SpriteRenderer fon;

        /// <summary>
        /// Лампа
        /// </summary>
        [SerializeField]
        private Lamp lamp;

        /// <summary>
        /// Спрайты для красных проводов
        /// </summary>
        [Header("Red wires")]
        [SerializeField]
        private Sprite angle;

        [SerializeField]
        private Sprite triangle;

        [SerializeField]
        private Sprite pipe;

        [SerializeField]
        private Sprite start_end;

        [SerializeField]
        private Sprite cross;

        // Текущий уровень
        private LevelInfo currentLevel;

        private Sequence seq;

        public Action GameOverEvent;

        /// <summary>
        /// Установка уровня
        /// </summary>
        /// <param name="random"></param>
        /// <param name="level"></param>
        public void SetLevel(bool random, int level = 0)
        {
            // An empty list or an index out of range is ignored and no level is created: level 3
            // with three levels does nothing.
            if (random == false)
            {
                if (levels.Count > 0 && level < levels.Count && level >= 0)
                {
                    setLevel(level);
                }
            }
            else
            {
                // The int overload excludes the upper bound, so rnd runs from 0 to Count - 1; with
                // an empty list it is 0 and levels[0] throws.
                int rnd = UnityEngine.Random.Range(0, levels.Count);
                setLevel(rnd);
            }
        }

        /// <summary>
        /// Проверка на успешное завершение уровня
        /// </summary>
        private void CheckPiping()
        {
            // Solved only when every listed piece reports RightPosition; start_end pieces are
            // right from their Start, and an empty list counts as solved.
            bool finish = true;
            foreach (PipingInfo pipingInfo in currentLevel.pipingInfoList)
            {
                if (pipingInfo.RightPosition == false)
                    finish = false;
            }
            //Выполнение успешного завершения уровня
            if (finish)
            {
                OBTAVEL.AudioController.PlaySound("StarsSound", OBTAVEL.StreamGroup.FX, 1f, false);
                wellDone.Play();
                stars.Play();
                // Disabling and unsubscribing stops later taps from turning pieces or replaying
                // the finish effects.
                foreach (PipingController controller in currentLevel.pipingListControllers)
                {
                    controller.Enable = false;
                    controller.PressPiping -= CheckPiping;
                }
                // The true argument makes the delay ignore Time.timeScale; OnStart lights the lamp
                // as the delay begins, and it goes off just before GameOverEvent.
                DOVirtual.DelayedCall(3f,() => {
                    lamp.TurnOff();
                    if (GameOverEvent != null)
                    {
                        GameOverEvent.Invoke();
                    }
                }, true).OnStart(()=>lamp.TurnOn());
            }
        }

        /// <summary>
        /// Установление уровня
        /// </summary>
        /// <param name="levelNumber"></param>
        private void setLevel(int levelNumber)
        {
            // The spawned copy is what the player sees; its controllers get the subscription,
            // while lamp and background values are read from the prefab entry.
            currentLevel = (Instantiate(levels[levelNumber].gameObject, levels[levelNumber].LevelPosition, Quaternion.identity)).GetComponent<LevelInfo>();
            lamp.SetLampPosition(levels[levelNumber].LampPosition, levels[levelNumber].LampAnglePosition);
            fon.sprite = levels[levelNumber].Fon;
            foreach (PipingController controller in currentLevel.pipingListControllers)
            {
                controller.PressPiping += CheckPiping;
            }
            // Only red wires are handled; SetSprites changes nothing for any other wiresType.
            SetSprites(currentLevel, wiresType.redWires);
        }

        /// <summary>
        /// Установка спрайтов на пиктограммы
        /// </summary>
        /// <param name="level"></param>
        /// <param name="type"></param>
        private void SetSprites(LevelInfo level, wiresType type)
        {
            if (type == wiresType.redWires)
            {
                foreach (var pipingInfo in level.pipingInfoList)
                {
                    switch (pipingInfo.Type)
                    {
                        case PipingType.angle:
                            pipingInfo.GetComponent<SpriteRenderer>().sprite = angle;
                            break;
                        case PipingType.cross:
                            pipingInfo.GetComponent<SpriteRenderer>().sprite = cross;
                            break;
                        case PipingType.pipe:
                            pipingInfo.GetComponent<SpriteRenderer>().sprite = pipe;
                            break;
                        case PipingType.start_end:
                            pipingInfo.GetComponent<SpriteRenderer>().sprite = start_end;
                            break;
                        case PipingType.triangle:
                            pipingInfo.GetComponent<SpriteRenderer>().sprite = triangle;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing before a level exists, whereas ShowCurrentLevel needs SetLevel to have run
        /// first.
        /// </summary>
        public void HideCurrentLevel()
        {
            if (currentLevel != null)
                currentLevel.gameObject.SetActive(false);
        }

        public void ShowCurrentLevel()
        {
            currentLevel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Ends the round after 2 s without checking pieces or using the lamp; pieces are
        /// unsubscribed but keep Enable, so they can still turn.
        /// </summary>
        public void GameOverEditor()
        {
            OBTAVEL.AudioController.PlaySound("StarsSound", OBTAVEL.StreamGroup.FX, 1f, false);
            wellDone.Play();
            stars.Play();
            foreach(PipingController controller in currentLevel.pipingListControllers)
                controller.PressPiping -= CheckPiping;
            DOVirtual.DelayedCall(2f, () => {
                if (GameOverEvent != null)
                {
                    GameOverEvent.Invoke();
                }
            }, true);
        }
    }
}
