/*
 * Runs the harvester in the level, using the age returned by the level singleton: Start subscribes
 * to the button, trunk, branch, garbage-truck and level events for age 2 or age 5. Those inputs
 * become movement, Animator triggers, DOTween moves and delayed calls, plus this class's static
 * events that other objects listen to. In age 5 the harvester follows a held pointer through
 * Rigidbody2D velocity. In age 2 one press sends it on a two-second tween to the level's
 * tree-generate position. A saw press runs StartSawing, which cuts, creates a trunk in the movable
 * part and backs off; Update then pushes the trunk's centre ahead of pointTreeGenerate and raises
 * SawingTrunk and MoveTrunkPart, and On_TrunkSetInPosition closes the cycle once two trunk parts
 * have moved.
 */
using DG.Tweening;
using Harvester;
using OBTAVEL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HarvesterController : MonoBehaviour
{
    /// <summary>
    /// Units per second for MoveForward, scaled by Time.deltaTime.
    /// </summary>
    public float speed = 5f;
    private bool canMove = true;
    /// <summary>
    /// Set by ButtonLeftRightDown: 1 from the left-button handler, -1 from the right-button
    /// handler.
    /// </summary>
    private int directionMove = 1;
    /// <summary>
    /// Gap kept to the tapped tree in age 5: the saw target x is tree x minus distance minus 0.1,
    /// so a tree at x = 10 gives 5.9. CreateTreeInTentacles sets it back to 4.
    /// </summary>
    private float distance = 4f;
    /// <summary>
    /// Added once to the collider's x offset by MoveCollider.
    /// </summary>
    private float ofsetColl = 0.4f;

    /// <summary>
    /// Static events shared by every harvester instance. Each raise below checks for null, because
    /// an event with no subscribers is null.
    /// </summary>
    public static event Harvester.Callback SawInTree;
    public static event Harvester.Callback SawOutOfTree;
    public static event Harvester.Callback MoveTrunkPart;
    public static event Harvester.Callback SawingTrunk;
    public static event Harvester.Callback DropBranches;
    public static event Harvester.Callback SawingProcessFinished;
    public static event Harvester.Callback Sawing1Finish;
    public static event Harvester.Callback TakeBranches;
    public static event Harvester.Callback TakePlase;
    public static event Harvester.Callback SawingStart;
    public static event Harvester.Callback MoveRight;
    public static event Harvester.Callback MoveLeft;

    public GameObject sawDust;
    public GameObject[] branches;
    public SpriteRenderer[] tooths;
    public Transform pointTreeGenerate;
    public GameObject treePrefab;
    public GameObject harvesterMovablePart;
    public Animator animation;

    private Collider2D coll;
    private Rigidbody2D rb;
    /// <summary>
    /// Last pointer x seen by SetAnimMove.
    /// </summary>
    private float lastX;
    private Vector3 startPointTreeGeneratePosition;
    /// <summary>
    /// This field hides the inherited transform property, so every use of transform in this class
    /// reads this cached value, which is null until Start assigns it.
    /// </summary>
    private Transform transform;
    /// <summary>
    /// Harvester position recorded on entering a tree trigger. The age-5 saw move takes its y and
    /// compares against its x to pick the animation.
    /// </summary>
    private Vector3 posForSawing;
    /// <summary>
    /// Trunk instance made by CreateTreeInTentacles, parented to harvesterMovablePart. Update
    /// pushes it while canMoveTree is true.
    /// </summary>
    private GameObject tree;
    private bool canPostEvent = true;
    /// <summary>
    /// 0 means Update has not yet made its first trunk push for the current cut.
    /// On_TrunkSetInPosition resets it.
    /// </summary>
    private int sawingCount;
    /// <summary>
    /// Branch chosen by ShowBranchesRand; HideBranches hides the same one, so the two are expected
    /// to alternate.
    /// </summary>
    private int index;
    /// <summary>
    /// Cached level age. Only 2 and 5 get handlers and Update behaviour.
    /// </summary>
    private int age;


    /// <summary>
    /// Makes MoveCollider take effect once for the object's lifetime.
    /// </summary>
    private bool colliderMoved;
    private int countIteration;
    /// <summary>
    /// Age-2 latch: after one right press, further presses are ignored until On_ButtonSawDown
    /// clears it.
    /// </summary>
    private bool onButtonTap;
    /// <summary>
    /// Ensures phrase "p-45" is requested only on the first branch tap.
    /// </summary>
    private bool fraseTapOnGarbagePlay;
    /// <summary>
    /// Turned on when the back-off tween in StartSawing completes, and off on Update's second trunk
    /// push.
    /// </summary>
    private bool canMoveTree;

    /// <summary>
    /// Endless loop: the first sound plays after one full delay. The loop ends only when the
    /// coroutine is stopped or the object is disabled or destroyed.
    /// </summary>
    private IEnumerator PlayLoopSoundWithDelay(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            AudioController.PlaySound("Ptizu", StreamGroup.FX);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Movement stays locked until DemonstrateFinished or OneProcessFinished calls
        // On_AllowMove.
        canMove = false;
        age = LevelHarvesterController.Instance.GetAge();
        coll = gameObject.GetComponent<Collider2D>();
        // Subscription happens only for age 5 or age 2; any other age leaves the harvester with no
        // input handlers.
        if (LevelHarvesterController.Instance.GetAge() == 5)
        {
            SubscribeInEventsFor5Plus();
        }
        if (LevelHarvesterController.Instance.GetAge() == 2)
        {
            SubscribeInEventsFor2Plus();
        }
        transform = gameObject.GetComponent<Transform>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        startPointTreeGeneratePosition = pointTreeGenerate.localPosition;


        // Starts the eight-second repeating sound.
        StartCoroutine(PlayLoopSoundWithDelay(8f));
    }

    // Update is called once per frame
    void Update()
    {
        // Age 5: while the pointer is held, CheckTapMovement steers every frame. On the release
        // frame GetMouseButton is false, so the else branch stops the harvester.
        if (age == 5)
        {
            if (canMove)
            {
                if (Input.GetMouseButton(0))
                {

                    CheckTapMovement();
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    StopMove();
                }
            }


            //MOVE TREE 
            if (tree != null && canMoveTree)
            {
                // When the generate point catches up with the trunk's centre, the centre is moved
                // 1 unit past it. For example, a point at x = 3.0 sets the centre to 4.0.
                if (pointTreeGenerate.position.x >= tree.GetComponent<MainTreeMovableController>().GetPointCenterPositionX())
                {
                    tree.GetComponent<MainTreeMovableController>().SetPointCenterPositionX(pointTreeGenerate.position.x + 1.0f);

                    // At most two pushes per cut. The first plays Pila2 and delays MoveTrunkPart
                    // by 2.67 s; the second raises both events at once and stops further pushes.
                    if (sawingCount == 0)
                    {
                        Pila2();
                        if (SawingTrunk != null)
                            SawingTrunk();
                        DOVirtual.DelayedCall(2.67f, () =>
                        {
                            if (MoveTrunkPart != null)
                                MoveTrunkPart();
                        });
                        sawingCount += 1;
                    }
                    else
                    {
                        canMoveTree = false;
                        if (SawingTrunk != null)
                            SawingTrunk();
                        if (MoveTrunkPart != null)
                            MoveTrunkPart();
                    }
                }
            }
        }
        // Age 2: any held press while canMove is true calls the right-button handler once, then
        // locks movement again.
        if(age ==2)
        {
            if (canMove)
            {
                if (Input.GetMouseButton(0))
                {
                    On_ButtonRightDownFor2Plus();
                    canMove = false;
                }
            }
        }
    }

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        // Removes both handler sets whichever age subscribed. Removing a handler that was never
        // added leaves a C# event unchanged.
        UnSubscribeInEventsFor2Plus();
        UnSubscribeInEventsFor5Plus();
    }

    private void On_AllowMove()
    {
        canMove = true;
    }

    private void On_ForbidMove()
    {
        canMove = false;
    }

    /// <summary>
    /// Age 2 also listens to TrunkStopMove and has no button-up handlers, unlike the age-5 set.
    /// </summary>
    private void SubscribeInEventsFor2Plus()
    {
        MainTreeMovableController.TrunkStopMove += On_TrunkStopMove;
        ButtonController.ButtonLeftDown += On_ButtonLeftDownFor2Plus;
        ButtonController.ButtonRightDown += On_ButtonRightDownFor2Plus;
        ButtonController.ButtonSawDown += On_ButtonSawDown;
        MainTreeMovableController.TrunkSetInPosition += On_TrunkSetInPosition;
        Branch.TapOnBranch += On_TapOnBranch;
        GarbageTruckController.TapOnGarbage += On_TapOnGarbage;
        LevelHarvesterController.DemonstrateFinished += On_AllowMove;
        LevelHarvesterController.LevelFinished += On_ForbidMove;
        LevelHarvesterController.OneProcessFinished += On_AllowMove;
    }
    private void UnSubscribeInEventsFor2Plus()
    {
        MainTreeMovableController.TrunkStopMove -= On_TrunkStopMove;
        ButtonController.ButtonLeftDown -= On_ButtonLeftDownFor2Plus;
        ButtonController.ButtonRightDown -= On_ButtonRightDownFor2Plus;
        ButtonController.ButtonSawDown -= On_ButtonSawDown;
        MainTreeMovableController.TrunkSetInPosition -= On_TrunkSetInPosition;
        Branch.TapOnBranch -= On_TapOnBranch;
        GarbageTruckController.TapOnGarbage -= On_TapOnGarbage;
        LevelHarvesterController.DemonstrateFinished -= On_AllowMove;
        LevelHarvesterController.LevelFinished -= On_ForbidMove;
        LevelHarvesterController.OneProcessFinished -= On_AllowMove;
    }

    private void SubscribeInEventsFor5Plus()
    {
        ButtonController.ButtonLeftDown += On_ButtonLeftDownFor5Plus;
        ButtonController.ButtonRightDown += On_ButtonRightDownFor5Plus;
        ButtonController.ButtonLeftUp += On_ButtonUp;
        ButtonController.ButtonRightUp += On_ButtonUp;
        ButtonController.ButtonSawDown += On_ButtonSawDown;
        MainTreeMovableController.TrunkSetInPosition += On_TrunkSetInPosition;
        Branch.TapOnBranch += On_TapOnBranch;
        GarbageTruckController.TapOnGarbage += On_TapOnGarbage;
        LevelHarvesterController.DemonstrateFinished += On_AllowMove;
        LevelHarvesterController.LevelFinished += On_ForbidMove;
        LevelHarvesterController.OneProcessFinished += On_AllowMove;
    }
    private void UnSubscribeInEventsFor5Plus()
    {
        ButtonController.ButtonLeftDown -= On_ButtonLeftDownFor5Plus;
        ButtonController.ButtonRightDown -= On_ButtonRightDownFor5Plus;
        ButtonController.ButtonLeftUp -= On_ButtonUp;
        ButtonController.ButtonRightUp -= On_ButtonUp;
        ButtonController.ButtonSawDown -= On_ButtonSawDown;
        MainTreeMovableController.TrunkSetInPosition -= On_TrunkSetInPosition;
        Branch.TapOnBranch -= On_TapOnBranch;
        GarbageTruckController.TapOnGarbage -= On_TapOnGarbage;
        LevelHarvesterController.DemonstrateFinished -= On_AllowMove;
        LevelHarvesterController.LevelFinished -= On_ForbidMove;
        LevelHarvesterController.OneProcessFinished -= On_AllowMove;
    }

    /// <summary>
    /// Entering a "HarvesterTree" trigger makes that tree the level's current tree, re-enables the
    /// saw button and stores the position for the saw move. Age 5 also allows tapping the tree.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("HarvesterTree"))
        {
            if (SawInTree != null)
                SawInTree();
            posForSawing = transform.position;
            LevelHarvesterController.Instance.currentTree = collision.gameObject;
            LevelHarvesterController.Instance.deactivateSawButton = false;
            if (age == 5)
                LevelHarvesterController.Instance.canTapOnTree = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag.Equals("HarvesterTree"))
        {
            if (SawOutOfTree != null)
                SawOutOfTree();
        }
    }
    
    /// <summary>
    /// Stops tree generation, shows the Stop animation and zeroes velocity. Tweens already running
    /// are not affected.
    /// </summary>
    private void StopMove()
    {
        LevelHarvesterController.Instance.StopTreesGenerate();
        ResetAnimTriggers();
        animation.SetTrigger("Stop");
        rb.velocity = Vector2.zero;
    }

    public bool IsInDiapazon(Transform tree)
    {
        if (Vector3.Distance(transform.position, tree.position) < 3)
            return true;

        return false;
    }

    /// <summary>
    /// Garbage tap plays the drop animation, and after 1 s hides the carried branch and raises
    /// DropBranches.
    /// </summary>
    private void On_TapOnGarbage()
    {
        ResetAnimTriggers();
        animation.SetTrigger("Vetki2");
        DOVirtual.DelayedCall(1, () =>
        {
            HideBranches();
        });
    }
    
    /// <summary>
    /// Starts the second cut only while no trunk part has moved yet.
    /// </summary>
    private void On_TrunkStopMove()
    {
        if (LevelHarvesterController.Instance.countTrunksPartMoved == 0)
            Pila2();
    }

    /// <summary>
    /// Sets the movable part's BoxCollider2D to trigger mode, plays the grab animation, and after
    /// 1.4 s shows a random branch and raises TakeBranches.
    /// </summary>
    private void On_TapOnBranch()
    {

        harvesterMovablePart.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        ResetAnimTriggers();
        animation.SetTrigger("Vetki");
        DOVirtual.DelayedCall(1.4f, () =>
        {
            if (!fraseTapOnGarbagePlay)
            {
                LevelHarvesterController.Instance.PhraseOneTime("p-45");
                fraseTapOnGarbagePlay = true;
            }
            ShowBranchesRand();
            if (TakeBranches != null)
                TakeBranches();
        });
    }

    private void On_ButtonUp()
    {
    }

    /// <summary>
    /// Left press raises MoveLeft, repeats tree generation to the left and plays MoveBack through
    /// ButtonLeftRightDown(1).
    /// </summary>
    private void On_ButtonLeftDownFor5Plus()
    {
        if (MoveLeft != null)
            MoveLeft();
        LevelHarvesterController.Instance.GenerateTreeRepeatLeft();
        ButtonLeftRightDown(1);
    }

    /// <summary>
    /// Right press raises MoveRight, repeats generation to the right and plays Move through
    /// ButtonLeftRightDown(-1).
    /// </summary>
    private void On_ButtonRightDownFor5Plus()
    {
        if (MoveRight != null)
            MoveRight();
        LevelHarvesterController.Instance.GenerateTreeRepeatRight();
        ButtonLeftRightDown(-1);
    }

    /// <summary>
    /// Clears every trigger before one is set, so a trigger queued earlier cannot fire a stale
    /// transition afterwards.
    /// </summary>
    private void ResetAnimTriggers()
    {
        animation.ResetTrigger("MoveBack");
        animation.ResetTrigger("Stop");
        animation.ResetTrigger("Move");
        animation.ResetTrigger("Vetki2");
        animation.ResetTrigger("Vetki");
        animation.ResetTrigger("Pila");
        animation.ResetTrigger("Pila2");

    }

    /// <summary>
    /// Timeline: at 0 s Pila1 starts; at 4 s Sawing1Finish fires and a trunk is created; at 4.5 s
    /// the harvester backs 1.3 units left over 1 s; at about 5.5 s trunk pushing is enabled and
    /// phrase p-39 is requested. After that call's returned value plus 0.7 s, TakePlase fires with
    /// p-40 (age 2) or p-41.
    /// </summary>
    private void StartSawing()
    {
        Pila1();

        DOVirtual.DelayedCall(4f, () =>
        {
            if (Sawing1Finish != null)
                Sawing1Finish();
            CreateTreeInTentacles();
            DOVirtual.DelayedCall(0.5f, () =>
            {
                if (MoveLeft != null)
                    MoveLeft();
                ResetAnimTriggers();
                animation.SetTrigger("MoveBack");
                transform.DOMoveX(transform.position.x - 1.3f, 1f).OnComplete(() =>
                {
                    canMoveTree = true;
                    ResetAnimTriggers();
                    animation.SetTrigger("Stop");
                    float time = LevelHarvesterController.Instance.PhraseOneTime("p-39");
                    time += 0.7f;
                    DOVirtual.DelayedCall(time, () =>
                    {
                        if (TakePlase != null)
                            TakePlase();
                        if(age == 2)
                            LevelHarvesterController.Instance.PhraseOneTime("p-40");
                        else
                            LevelHarvesterController.Instance.PhraseOneTime("p-41");
                    });
                });
            });
        });
    }

    /// <summary>
    /// Locks movement, clears the age-2 press latch and raises the tooth sprites to order 7 for the
    /// cut.
    /// </summary>
    private void On_ButtonSawDown()
    {
        StopMove();
        canMove = false;
        float offsetx = 0f;

        onButtonTap = false;
        ChangeToothsOrder(7);
        // Age 5 first moves to the tapped tree over 0.5 s, then saws. The animation faces the
        // direction relative to posForSawing, and no trigger is set when the x values are equal.
        if (age == 5)
        {
            if (transform.position.x > posForSawing.x)
            {
                ResetAnimTriggers();
                animation.SetTrigger("MoveBack");
            }
            else if (transform.position.x < posForSawing.x)
            {
                ResetAnimTriggers();
                animation.SetTrigger("Move");
            }
            transform.DOMove(new Vector3(LevelHarvesterController.Instance.tappedTree.transform.position.x - distance - 0.1f + offsetx, posForSawing.y), 0.5f).OnComplete
                (() =>
                {
                    ResetAnimTriggers();
                    animation.SetTrigger("Stop");
                    StartSawing();

                    if (SawingStart != null)
                        SawingStart();
                });
        }
        else
        {
            StartSawing();
            if (SawingStart != null)
                SawingStart();
        }
    }

    /// <summary>
    /// Target x is the level's tree-generate x minus the collider's x offset, so the collider
    /// rather than the pivot lines up with that point. The tree is generated right away, while the
    /// harvester is still moving.
    /// </summary>
    private void On_ButtonRightDownFor2Plus()
    {
        if (!onButtonTap)
        {
            if (MoveRight != null)
                MoveRight();
            onButtonTap = true;
            Vector3 pos = new Vector3(LevelHarvesterController.Instance.treeGeneratePos.x - coll.offset.x, LevelHarvesterController.Instance.treeGeneratePos.y);
            MoveInPosition(pos);
            LevelHarvesterController.Instance.GenerateTree(1);
        }
    }
    private void On_ButtonLeftDownFor2Plus()
    {

    }

    /// <summary>
    /// Runs only when the level reports two trunk parts moved. It shifts the collider, puts the
    /// teeth back to order -2, resets sawingCount and raises both finish events.
    /// </summary>
    private void On_TrunkSetInPosition()
    {
            if (LevelHarvesterController.Instance.countTrunksPartMoved == 2)
            {
                MoveCollider();
                ChangeToothsOrder(-2);
                sawingCount = 0;
                if (SawingProcessFinished != null)
                    SawingProcessFinished();
                if (SawOutOfTree != null)
                    SawOutOfTree();
            }
    }

    /// <summary>
    /// Velocity is twice the horizontal gap to the pointer, with zero y. A pointer 3 units to the
    /// right gives (6, 0), so the harvester slows as it closes in.
    /// </summary>
    private void CheckTapMovement()
    {
        Vector2 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        SetAnimMove(mousepos);
        Vector2 harvester = transform.position;
        Vector2 destPos = new Vector2(mousepos.x, harvester.y);
        rb.velocity = new Vector2((destPos - (Vector2)transform.position).x, (destPos - (Vector2)transform.position).y) * 2;
    }

    /// <summary>
    /// Calls the button handlers every frame the pointer is off-centre. MoveRight or MoveLeft and
    /// the repeated tree generation therefore fire each frame while held.
    /// </summary>
    private void SetAnimMove(Vector2 mousepos)
    {
        if (mousepos.x > transform.position.x)
        {
            On_ButtonRightDownFor5Plus();
            lastX = mousepos.x;
        }
        else if (mousepos.x < transform.position.x)
        {
            On_ButtonLeftDownFor5Plus();
            lastX = mousepos.x;
        }
        else if (mousepos.x == transform.position.x)
        {
            ResetAnimTriggers();
            animation.SetTrigger("Stop");
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so only branches[0] or branches[1] is
    /// ever shown.
    /// </summary>
    private void ShowBranchesRand()
    {
        AudioController.PlaySound("Vetki", StreamGroup.FX);
        index = Random.Range(0, 2);
        branches[index].SetActive(true);
    }

    /// <summary>
    /// Plays the same sound as ShowBranchesRand, hides the branch it chose and raises DropBranches.
    /// </summary>
    private void HideBranches()
    {
        AudioController.PlaySound("Vetki", StreamGroup.FX);
        branches[index].SetActive(false);
        if (DropBranches != null)
            DropBranches();
    }

    /// <summary>
    /// A negative direction plays Move and anything else plays MoveBack. Either way movement is
    /// re-enabled and the direction stored.
    /// </summary>
    private void ButtonLeftRightDown(int direction)
    {
        if (direction < 0)
        {
            ResetAnimTriggers();
            animation.SetTrigger("Move");
        }
        else
        {
            ResetAnimTriggers();
            animation.SetTrigger("MoveBack");
        }
        canMove = true;
        directionMove = direction;
    }

    /// <summary>
    /// Two-second X tween. On completion it plays Stop and sets the level flags that allow the UI
    /// buttons and the age-2 tree tap.
    /// </summary>
    private void MoveInPosition(Vector3 position)
    {
        ResetAnimTriggers();
        animation.SetTrigger("Move");
        transform.DOMoveX(position.x, 2).OnComplete(() =>
        {
            ResetAnimTriggers();
            animation.SetTrigger("Stop");
            LevelHarvesterController.Instance.deactivateUIButtons = true;

             LevelHarvesterController.Instance.canTapOnTreeFor2Plus = true;

        });
    }

    private void MoveForward(int direction)
    {
        // A positive direction moves along negative x, scaled by speed and frame time.
        transform.Translate(Vector3.left * (speed) * direction * Time.deltaTime);
    }


    /// <summary>
    /// Puts the generate point at local (1, -1.24) in the movable part and creates the trunk there,
    /// unrotated. Because it is parented, the trunk moves with the harvester.
    /// </summary>
    private void CreateTreeInTentacles()
    {
        distance = 4f;
        pointTreeGenerate.localPosition = new Vector2(1f, -1.24f);
        tree = Instantiate(treePrefab);
        tree.transform.parent = harvesterMovablePart.transform;
        tree.transform.localPosition = pointTreeGenerate.localPosition;
        tree.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Sets the same sorting order on the first two tooth renderers, so tooths needs at least two
    /// entries.
    /// </summary>
    private void ChangeToothsOrder(int order)
    {
        tooths[0].sortingOrder = order;
        tooths[1].sortingOrder = order;
    }

    /// <summary>
    /// Shifts the collider right by ofsetColl only the first time; later calls do nothing.
    /// </summary>
    private void MoveCollider()
    {
        if (!colliderMoved)
        {
            colliderMoved = true;
            coll.offset = new Vector2(coll.offset.x + ofsetColl, coll.offset.y);
        }
    }

    #region Анимация, пила как спил дерева , распыление спец. эффекта.
    /// <summary>
    /// First cut: the sound starts and sawdust shows from 3.2 s, and the sawdust is hidden at 4 s,
    /// in step with StartSawing's 4 s delay.
    /// </summary>
    private void Pila1()
    {
        ResetAnimTriggers();
        animation.SetTrigger("Pila");
        DOVirtual.DelayedCall(3.2f, () =>
        {
            AudioController.PlaySound("Pilit derevo", StreamGroup.FX);
            sawDust.SetActive(true);
        });

        DOVirtual.DelayedCall(4f, () =>
        {
            sawDust.SetActive(false);
        });
    }

    /// <summary>
    /// Trunk cut: sawdust shows from 1 s to 2.1 s.
    /// </summary>
    private void Pila2()
    {
        ResetAnimTriggers();
        animation.SetTrigger("Pila2");
        DOVirtual.DelayedCall(1f, () =>
        {
            AudioController.PlaySound("Pilit derevo", StreamGroup.FX);
            sawDust.SetActive(true);
        });

        DOVirtual.DelayedCall(2.1f, () =>
        {
            sawDust.SetActive(false);
        });
    }

    #endregion
}
