/*
 * Runs the gear-fitting puzzle for a level. SetLevel instantiates a level prefab for age 2 or 5 in
 * front of the camera, takes its axles and subscribes to their removal events. Start gives each
 * axle gear and each loose gear its join and tooth radii from the digit after the first underscore
 * in its name, and wires the loose gears' events by age. A fitted gear is checked against axle
 * spacing and switched on in place of the axle's current gear. The driving axle's gear gets a
 * speed from its tooth count, and speed passes to gears whose tooth circles overlap. When every
 * axle holds a turning gear, effects play and GameOverEvent fires two seconds later.
 */
using OBTAVEL;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Workshop;


namespace Workshop
{
    public class CogwheelManager : MonoBehaviour
    {

        [SerializeField]
        private Camera cameraMain;
        [SerializeField]
        private Transform levelPosition;
        [SerializeField]
        private List<CogwheelController> cogwheelsControllers;
        [SerializeField]
        private List<GameObject> levelsForTwo;
        [SerializeField]
        private List<GameObject> levelsForFive;

        [SerializeField]
        ParticleSystem wellDone;
        [SerializeField]
        ParticleSystem stars;

        /// <summary>
        /// Created only by the win in CheckGameOver and never reset here.
        /// </summary>
        private Sequence seq;

        /// <summary>
        /// Ось с которой можно взаимодействовать 
        /// </summary>
        private List<AxisController> axises;

        public Action GameOverEvent;

        private string colourMemory = string.Empty;

        #region RadiusGear Setting

        /// <summary>
        /// Indexed by the size digit in gear names: radiusJoin_N is the spacing radius used to
        /// reject a fit, and cogwheelRadius_N is the tooth radius used to find meshing gears; size
        /// 4 has both at zero.
        /// </summary>
        public const float radiusJoin_0 = 2.2f;
        public const float radiusJoin_1 = 1.7f;
        public const float radiusJoin_2 = 1.2f;
        public const float radiusJoin_3 = 0.9f;
        public const float radiusJoin_4 = 0f;
        /// <summary>
        /// Clearance kept between a fitted gear's join circle and the centre of every other axle.
        /// </summary>
        private const float axisRadius = 0.45f;
        
        public const float cogwheelRadius_0 = 2.4f;
        public const float cogwheelRadius_1 = 1.95f;
        public const float cogwheelRadius_2 = 1.3f;
        public const float cogwheelRadius_3 = 1.05f;
        public const float cogwheelRadius_4 = 0;
        #endregion

        #region Cogwheel zero Pos

        /// <summary>
        /// Per-size rotation that Start passes to axle gears along with their radii.
        /// </summary>
        Quaternion cogwheelQuaternion_0 = Quaternion.Euler(new Vector3(0f, 0f, -8.22f));
        Quaternion cogwheelQuaternion_1 = Quaternion.Euler(new Vector3(0f, 0f, 7.2f));
        Quaternion cogwheelQuaternion_2 = Quaternion.Euler(new Vector3(0f, 0f, -3.2f));
        Quaternion cogwheelQuaternion_3 = Quaternion.Euler(new Vector3(0f, 0f, -20f));
        Quaternion cogwheelQuaternion_4 = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        #endregion





        /// <summary>
        /// Base speed for the driving axle's gear; SetCogwheel scales it by 18 over that gear's
        /// tooth count.
        /// </summary>
        [Range(1, 20)]
        public int Speed = 10;
        
        // Use this for initialization
        void Start()
        {


            // axises is null until a level has been set, so the first Start skips the axle pass.
            if (axises != null)
            {
                
            foreach (var axis in axises)
            {
                for (int k = 0; k < axis.Count; k++)
                {
                    string goName = axis[k].gameObject.name;

                    // Element 1 of the underscore-split name is the size digit, so "red_2" selects
                    // size 2; a name with no underscore has no element 1 and throws, and a digit
                    // outside 0–4 leaves the radii unset.
                    string[] nameCog = goName.Split("_".ToCharArray());

                    switch (nameCog[1])
                    {
                        case "0":
                            axis[k].SetRadius(radiusJoin_0, cogwheelRadius_0, cogwheelQuaternion_0);
                            break;
                        case "1":                              
                            axis[k].SetRadius(radiusJoin_1, cogwheelRadius_1, cogwheelQuaternion_1);
                            break;         
                        case "2":                              
                            axis[k].SetRadius(radiusJoin_2, cogwheelRadius_2 , cogwheelQuaternion_2);
                            break;               
                        case "3":
                            axis[k].SetRadius(radiusJoin_3, cogwheelRadius_3, cogwheelQuaternion_3);
                            break;               
                        case "4":    
                            axis[k].SetRadius(radiusJoin_4, cogwheelRadius_4, cogwheelQuaternion_4);
                            break;
                    }
                }
            }
            }

            foreach (var cog in cogwheelsControllers)
            {

                string goName = cog.gameObject.name;

                string[] nameCog = goName.Split("_".ToCharArray());

                switch (nameCog[1])
                {
                    case "0":
                        cog.SetRadius(radiusJoin_0, cogwheelRadius_0);
                        break;
                    case "1":
                        cog.SetRadius(radiusJoin_1, cogwheelRadius_1);
                        break;
                    case "2":
                        cog.SetRadius(radiusJoin_2, cogwheelRadius_2);
                        break;
                    case "3":
                        cog.SetRadius(radiusJoin_3, cogwheelRadius_3);
                        break;
                    case "4":
                        cog.SetRadius(radiusJoin_4, cogwheelRadius_4);
                        break;
                }
                // Each loose gear gets the camera, which its drag coroutine needs.
                cog.CameraMain = cameraMain;
            }

            foreach (var cog in cogwheelsControllers)
            {
                // Start also runs on every level load, so a handler added before is removed
                // first and each gear event reaches its handler once.
                cog.SetAxis -= SetCogwheel;
                cog.TapOn -= OnTapOnCogwheel;
                cog.OnPosition -= OnCogwheelOnPosition;
                // Age 5 drags gears and fits them on release; other ages tap, and the gear flies
                // to the axle of matching colour before it is fitted.
                if (LevelWorkshopController.Instance.GetAge() == 5)
                {
                    cog.SetAxis += SetCogwheel;
                }
                else
                {
                    cog.TapOn += OnTapOnCogwheel;
                    cog.OnPosition += OnCogwheelOnPosition;
                }
            }

        }

        private void OnDestroy()
        {
            foreach (var cog in cogwheelsControllers)
            {


                cog.SetAxis -= SetCogwheel;
                cog.TapOn -= OnTapOnCogwheel;
                cog.OnPosition -= OnCogwheelOnPosition;

            }
        }


        void OnDisable()
        {
            if(currentLevel != null)
            {
                foreach (var axis in axises)
                {
                    // Removes the handlers that SetLevelForAge added to each axle.
                    axis.RemovedCogwheelEvent -= RegulateRotationCogwheel;
                }
            }

        }

        private GameObject currentLevel;

        /// <summary>
        /// Only ages 2 and 5 create a level; any other age returns the previous level, or null. A
        /// non-random request loads the given level index.
        /// </summary>
        public GameObject SetLevel(int age, bool random, int level = 0)
        {




            if (age == 2)
            {


                currentLevel = SetLevelForAge(levelsForTwo, random, level);


            }
            else if (age == 5)
            {
                currentLevel = SetLevelForAge(levelsForFive, random, level);
                
            }
            return currentLevel;
        }

        private GameObject SetLevelForAge(List<GameObject> levls, bool random, int level = 0)
        {
            // This empty GameObject is what is returned if the index is out of range; it is
            // destroyed when a prefab replaces it.
            GameObject newObject = new GameObject();

            if (!random)
            {
                // An empty list or an out-of-range index keeps the empty placeholder, and axises
                // keeps the previous level's axles.
                if (levls.Count > 0 && level >= 0 && level < levls.Count)
                {
                    

                    Destroy(newObject);
                    // The level is placed at the camera's x and y and at levelPosition's depth,
                    // unrotated.
                    newObject = Instantiate(levls[level], new Vector3(cameraMain.transform.position.x, cameraMain.transform.position.y, levelPosition.position.z), Quaternion.identity);

                    // The prefab root must carry LevelInfoCogwheel; its axis list becomes the set
                    // of axles that every other method here works on.
                    axises = newObject.GetComponent<LevelInfoCogwheel>().axis;

                    foreach (var axis in axises)
                    {
                        axis.RemovedCogwheelEvent += RegulateRotationCogwheel;
                    }
                }
            }
            else
            {
                // Integer Random.Range excludes the upper bound, so with 3 levels the index is 0,
                // 1 or 2.
                int random_lvl = UnityEngine.Random.Range(0, levls.Count);

                Destroy(newObject);
                newObject = Instantiate(levls[random_lvl], new Vector3(cameraMain.transform.position.x, cameraMain.transform.position.y, levelPosition.position.z), Quaternion.identity);

                axises = newObject.GetComponent<LevelInfoCogwheel>().axis;

                foreach (var axis in axises)
                {
                    axis.RemovedCogwheelEvent += RegulateRotationCogwheel;
                }
            }

            // Start is rerun so the new level's axle gears get their radii.
            Start();
            return newObject;
        }

        private void CheckGameOver()
        {
            // The level is complete only when every axle has a fitted gear and that gear turns.
            bool levelComplete = true;
            foreach (var axis in axises)
            {

                if (axis.ActiveCogwheel == null)
                {
                    levelComplete = false;
                    break;
                }


                // The fitted gear is looked up again by name in the axle's own list, and a speed
                // of 0 means nothing drives it.
                if(axis.GetCogwheel(axis.ActiveCogwheel.name).speed == 0 )
                {
                    levelComplete = false;
                    break;
                }



                
            }


            // Once won, a gear taken off and fitted again does not win again.
            if (levelComplete && seq == null)
            {
                // Sound and both particle systems start at once, and the callback waits two
                // seconds before raising GameOverEvent.
                AudioController.PlaySound("StarsSound", StreamGroup.FX);


                wellDone.Play();
                stars.Play();

                seq = DOTween.Sequence();
                seq.AppendInterval(2f);
                seq.AppendCallback(() => 
                { if (GameOverEvent != null) 
                    { 
                        GameOverEvent();                    
                    } 
                });


            }

        }


        private void OnTapOnCogwheel(CogwheelController cogwheel)
        {
            // The first axle whose name prefix equals the gear's colour field receives it; with no
            // match the gear stays where it is.
            foreach (var item in axises)
            {
                if(item.GetColour() == cogwheel.GetColour())
                {
                    cogwheel.MoveTo(item.transform.position);
                    break;
                }
            }
            
        }

        private void OnCogwheelOnPosition(CogwheelController cogwheel)
        {

            // SetCogwheel measures from the gear's current position, so it must run while the gear
            // is at the axle; afterwards the gear is snapped back to its start.
            SetCogwheel(cogwheel);

            cogwheel.BackImmediatly();


        }



        /// <summary>
        /// Fits a loose gear onto the axle it was dropped near by switching on that axle's own copy
        /// with the same name, then recomputes how drive passes between fitted gears; every
        /// rejected drop calls TurnBackCogwheel and returns.
        /// </summary>
        private void SetCogwheel(CogwheelController cogwheel)
        {
            TorqueScript currentCogwheel = null;
            AxisController axisController = null;


            if (axises == null)
            {
                return;
            }

            // Ищем ось на которую попытались установить шестерню
            foreach (var axis in axises)
            {
                // An axle counts when the gear's centre is within 1 unit of it in x and y; if
                // several do, the last one in the list is kept.
                float distance = Vector2.Distance(cogwheel.transform.position, axis.transform.position);

                if (distance < 1)
                {

                    // Each axle holds its own copy of every gear it can take, found by the loose
                    // gear's name.
                    currentCogwheel = axis.GetCogwheel(cogwheel.gameObject.name);


                    // Only an already active copy of this same gear rejects the drop; a different
                    // gear fitted on the axle is replaced further down.
                    if (!currentCogwheel.gameObject.activeSelf)
                    {
                        axisController = axis;
                    }
                    else // если попытались установить шестерню на уже занятую ось
                    {
                        cogwheel.TurnBackCogwheel();
                        return;
                    }
                }
            }


            if (currentCogwheel == null)
            {
                cogwheel.TurnBackCogwheel();
                return;
            }

            // Spacing is checked from where the gear would sit, the copy's position on the axle,
            // not from where it was dropped.
            Vector3 cogPosition = currentCogwheel.transform.position;

            foreach (var axis in axises)
            {
                TorqueScript cog = axis.GetComponent<AxisController>().ActiveCogwheel;

                float centerDistance = Vector3.Distance(cogPosition, axis.transform.position);

                // A distance of 0 is the target axle itself, which is skipped.
                if(centerDistance == 0)
                {
                    continue;
                }

                float radius2 = cogwheel.RadiusJoin;
                float radius1 = 0;

                if(cog != null)
                {
                    radius1 = cog.GetComponent<TorqueScript>().RadiusJoin;
                }              

                    // Rejects when the join circles overlap, so sizes 0 and 1 need their centres
                    // 2.2 + 1.7 = 3.9 apart; on an empty axle radius1 is 0, and the next check is
                    // the stricter one.
                    if (centerDistance - radius2 - radius1 < 0)
                    {
                        cogwheel.TurnBackCogwheel();
                        return;
                    }



                    // Also rejects when the join circle comes within axisRadius of any other
                    // axle's centre, fitted or not; a size 1 gear needs 1.7 + 0.45 = 2.15 units.
                    if (centerDistance - radius2 - axisRadius < 0)
                    {
                       cogwheel.TurnBackCogwheel();
                          return;
                    }


            }


            AxisController currentAxis = axisController.GetComponent<AxisController>();

            // Switches off the first active copy on the target axle, which removes whatever gear
            // was fitted there.
            for (int i = 0; i < currentAxis.Count; i++)
            {
                if (currentAxis[i].gameObject.activeSelf)
                {
                    currentAxis[i].gameObject.SetActive(false);
                    break;
                }
            }

            // включаем новую шестеренку
            currentCogwheel.gameObject.SetActive(true);

            currentAxis.ActiveCogwheel = currentCogwheel;
            
            if(currentAxis.mainAxis)
            {
                float speed = 0;

                // A gear with more teeth turns slower: 18 teeth give Speed.
                speed = ((18f / currentCogwheel.CogQuantity) * Speed);


                // With the default Speed of 10, a 36-tooth gear turns at 18 / 36 × 10 = 5, and a
                // 9-tooth gear at 20.
                currentCogwheel.SetSpeed(speed);


            }


            // Collects every fitted gear in axle order; the main axle's gear is also kept as the
            // first driver.
            List<GameObject> currentForceAxis = new List<GameObject>();

            GameObject mainGear = null;

            foreach (var axis in axises)
            {
                TorqueScript fittedCog = axis.GetComponent<AxisController>().ActiveCogwheel;


                if(fittedCog != null)
                {
 
                    if (axis.GetComponent<AxisController>().mainAxis)
                    {
                        mainGear = fittedCog.gameObject;

                        currentForceAxis.Add(fittedCog.gameObject);
                    }
                    else
                    { 
                        currentForceAxis.Add(fittedCog.gameObject);
                    }
                }
            }


            // Propagation needs a driving gear and at least one other fitted gear.
            if (currentForceAxis.Count > 1 && mainGear != null)
            {
                float rad1 = 0;
                float rad2 = 0;
                float centerDist = 0;



                // One pass per fitted gear: pass 0 drives from the main gear and each later pass
                // from the next gear in the list, so speed can travel along chains of meshed
                // gears.
                for (int i = 0; i < currentForceAxis.Count; i++)
                {
                    foreach (var axis in currentForceAxis)
                    {
                        TorqueScript mainCog = mainGear.GetComponent<TorqueScript>();
                        TorqueScript subCog = axis.GetComponent<TorqueScript>();


                        rad2 = mainCog.RadiusCogwheel;
                        rad1 = subCog.RadiusCogwheel;


                        centerDist = Vector3.Distance(mainGear.transform.position, axis.transform.position);


                        // A distance of 0 is the driver itself.
                        if (centerDist == 0)
                        {
                            continue;
                        }

                        // Gears mesh when their tooth circles overlap; sizes 1 and 2 mesh when
                        // their centres are under 1.95 + 1.3 = 3.25 apart.
                        if (centerDist - rad1 - rad2 < 0)
                        {
                            // A gear that already turns keeps its speed and direction, so a later
                            // pass cannot overwrite it.
                            if (subCog.speed > 0)
                            {
                                continue;
                            }

                            // Meshed gears turn opposite ways, so the direction is the inverse of
                            // the driver's.
                            if (mainCog.turnLeft)
                            {
                                subCog.turnLeft = false;
                            }
                            else
                            {
                                subCog.turnLeft = true;
                            }

                            // Aims at the point on the driver's join circle facing the driven
                            // gear, then picks the driver's tooth point nearest to it.
                            Vector2 direction = subCog.transform.position - mainCog.transform.position;
                            direction.Normalize();
                            direction = (direction * mainCog.RadiusJoin) + (Vector2)mainCog.transform.position;

                            GameObject closestTooth = null;

                            for (int j = 0; j < mainCog.points_1.Count; j++)
                            {
                                if (closestTooth == null)
                                {
                                    closestTooth = mainCog.points_1[j];
                                }
                                else if (Vector2.Distance(direction, mainCog.points_1[j].transform.position) < Vector2.Distance(direction, closestTooth.transform.position))
                                {
                                    closestTooth = mainCog.points_1[j];
                                }
                            }

                            closestTooth.name = "obj";

                            // rad is the distance from the driven gear's centre to its point_2
                            // marker; direction becomes the point at that distance toward the
                            // chosen tooth.
                            float rad = Vector2.Distance(subCog.transform.position, subCog.point_2.transform.position);

                            direction = closestTooth.transform.position - subCog.transform.position;
                            direction.Normalize();
                            direction *= rad;

                            direction = (Vector2)subCog.transform.position + direction;



                            // Vector2.Angle is unsigned, so the gear is turned forward by angle,
                            // then back by twice the angle, and forward again by twice if forward
                            // came closer, which leaves point_2 on whichever side lies nearer the
                            // target point.
                            float angle = Vector2.Angle(subCog.point_2.transform.position - subCog.transform.position, closestTooth.transform.position - subCog.transform.position);

                            subCog.transform.RotateAround(subCog.transform.position, Vector3.forward, angle);

                            float distanceTurnedForward = Vector2.Distance(direction, subCog.point_2.transform.position);

                            subCog.transform.RotateAround(subCog.transform.position, Vector3.back, (angle * 2));

                            float distanceTurnedBack = Vector2.Distance(direction, subCog.point_2.transform.position);



                            if (distanceTurnedForward < distanceTurnedBack)
                            {
                                subCog.transform.RotateAround(subCog.transform.position, Vector3.forward, (angle * 2));
                            }



                            //давим на шестерню
                            float rate = mainCog.CogQuantity / (float)subCog.CogQuantity;

                            // Ratio of tooth counts: a 20-tooth driver at speed 5 drives a
                            // 10-tooth gear at 2 × 5 = 10.
                            subCog.SetSpeed(rate * mainCog.speed);


                            // Runs after each newly driven gear, so the win is detected as soon as
                            // the last axle turns.
                            CheckGameOver();
                        }

                    }

                    // The next pass uses the next fitted gear as driver.
                    if (i + 1 < currentForceAxis.Count)
                    {
                        mainGear = currentForceAxis[i + 1];
                    }

                }

            }


            // The loose gear returns to its start with scale and collider restored, since the
            // fitted gear shown is now the axle's own copy.
            cogwheel.Reset();

        }

        /// <summary>
        /// Given the number of an axle that lost its gear, stops each fitted gear whose axle number
        /// is equal or higher; removing from axle 2 stops the gears on axles 2, 3 and above.
        /// </summary>
        void RegulateRotationCogwheel(int number)
        {
            List<TorqueScript> toRegulate = new List<TorqueScript>();


            


            foreach (var item in axises)
            {
                if(item.ActiveCogwheel == null)
                {
                    continue;
                }


                if(item.AxisNumber >= number)
                {
                    toRegulate.Add(item.ActiveCogwheel);
                }
            }

            
            foreach (var tr in toRegulate)
            {
                tr.speed = 0;
            }


        }

        public void HideCurrentLevel()
        {
            if(currentLevel != null)
            {
               currentLevel.SetActive(false);
            }
            
        }


        public void ShowCurrentLevel()
        {
            // currentLevel is null until SetLevel has made a level.
            currentLevel.SetActive(true);
        }




        /// <summary>
        /// Sends each loose gear toward its matching axle as if tapped; the gear is fitted on
        /// arrival only where OnPosition is wired, which is for ages other than 5.
        /// </summary>
        public void Autoplay()
        {
            foreach (var item in cogwheelsControllers)
            {
                OnTapOnCogwheel(item);
            }
        }
    }
}
