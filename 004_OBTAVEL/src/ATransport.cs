/*
 * Base behaviour for a player vehicle on the road level. It listens for pump and level-controller
 * events, and steers the body vertically toward the pointer. Derived classes pass their trigger
 * enter and exit calls into CheckCollisionIn and CheckCollisionOut. Those methods sort each
 * contact by the name prefix of the other object and can stop the vehicle, tween it to the
 * roadside, or raise the static events that the level controller subscribes to. Pumping returns
 * the vehicle to its lane through MoveToBackPosition, and the end of the timer sends it forward to
 * pointDestination.
 */
using DG.Tweening;
using OBTAVEL;
using RoadLevel;
using System;
using UnityEngine;

public abstract class ATransport : MonoBehaviour, IMovable
{
    public GameObject pump;
    public Transform pointDestination;
    public GameObject Martin;

    protected bool canMove;
    protected Animator animationSpine;
    protected Rigidbody2D rb;
    protected Animator anim;
    protected Vector3 roadsidePos;
    protected Vector3 startPos;

    private float Ypos;
    /// <summary>
    /// Counts down the "pos" animator triggers fired per pump push. The trigger name is built
    /// before the decrement, so the first push fires "pos2" and the second "pos1". A finished
    /// pump-up sets it back to 2.
    /// </summary>
    private int pushCount = 2;

    /// <summary>
    /// These events are static, so each subscriber hears them from any ATransport instance.
    /// </summary>
    public static event RoadLevel.CallBack BrokeWheel;  
    public static event RoadLevel.CallBack GotInArow;   
    public static event RoadLevel.CallBack2 GotInCar;   
    public static event RoadLevel.CallBack OutFromArow; 
    public static event RoadLevel.CallBack Stop;
    public static event RoadLevel.CallBack CarInRoadside;   

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnEnable()
    {
        Pump.PumpedUp += On_PumpedUp;
        Pump.PumpedPush += On_PumpedPush;
        LevelRoadController.TimeFinished += On_TimeFinished;
        LevelRoadController.LetsGo += On_LetsGo;
     
    }
    private void OnDisable()
    {
        LevelRoadController.TimeFinished -= On_TimeFinished;    
        Pump.PumpedUp-= On_PumpedUp;
        Pump.PumpedPush -= On_PumpedPush;
        LevelRoadController.LetsGo -= On_LetsGo;
    }

    public virtual void On_LetsGo()
    {

    }

    private void On_PumpedPush()
    {
        anim.SetTrigger("pos" + pushCount);
        pushCount--;
    }
    private void On_PumpedUp()
    {
        pushCount = 2;
        MoveToBackPosition();
    }
    private void On_TimeFinished()
    {
        // Waits one second after the timer ends before driving forward.
        DOVirtual.DelayedCall(1f, () =>
        {
            MoveForvard();
        });
    }

    public void Move()
    {
        rb.isKinematic = false;

        Vector2 targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Motion is vertical only, because x stays at the car's own x. The velocity is therefore
        // (0, pointerY - carY) * 5: a pointer at y = -2 with the car at y = 0 gives (0, -10).
        // Outside -5 < y < 0.5 the body is made kinematic and halted.
        if (targetPos.y < 0.5f && targetPos.y > -5f)
        {
            Vector2 playerPos = transform.position;
            Vector2 newPos = new Vector2(playerPos.x, targetPos.y);
            rb.velocity = new Vector3((newPos - (Vector2)transform.position).x, (newPos - (Vector2)transform.position).y) * 5f;
        }
        else
        {
            rb.isKinematic = true;
            rb.velocity = Vector2.zero;
        }
    }

    public void StopMove()
    {
        rb.isKinematic = true;
        // Snaps x back to startPos.x but keeps the current y, so the lane the car is in is
        // preserved.
        transform.position = new Vector3(startPos.x, transform.position.y, transform.position.z);
    }

    protected void CheckCollisionIn(Collider2D collision)
    {
        // Objects are told apart only by name prefix, and a name matching none of them is ignored.
        // Wheel and Shield splash and are destroyed, while a Puddle only splashes.
        if (collision.gameObject.name.StartsWith("Wheel"))
        {
            animationSpine.SetTrigger("Obstacle");
            collision.gameObject.GetComponent<IObstacle>().Splash();
            collision.gameObject.GetComponent<IObstacle>().Destroy();
        }
        else if (collision.gameObject.name.StartsWith("Puddle"))
        {
            collision.gameObject.GetComponent<IObstacle>().Splash();
        }
        else if (collision.gameObject.name.StartsWith("Shield"))
        {
            animationSpine.SetTrigger("Obstacle");
            collision.gameObject.GetComponent<IObstacle>().Splash();
            collision.gameObject.GetComponent<IObstacle>().Destroy();
        }
        else if (collision.gameObject.name.StartsWith("Arow"))
        {
            if (GotInArow != null)
                GotInArow();
        }
        else if (collision.gameObject.name.StartsWith("Car"))
        {
            // Hitting a car halts the vehicle and raises Stop before GotInCar, then Martin is
            // shown after three seconds.
            animationSpine.SetTrigger("Idle");
            CanMove(false);
            if (Stop != null)
                Stop();
            if (GotInCar != null)
                GotInCar(collision.gameObject);
            DOVirtual.DelayedCall(3f, () =>
            {
                Martin.SetActive(true);
            });
        }
        else if (collision.gameObject.name.StartsWith("Hole"))
        {
            // A hole sets the broken animation and pos3 and stops steering. It starts the roadside
            // tween before BrokeWheel is raised.
            animationSpine.SetTrigger("Broke");
            anim.SetTrigger("pos3");
            CanMove(false);
            MoveToRoadside();
            if (BrokeWheel != null)
                BrokeWheel();
        }
    }
    protected void CheckCollisionOut(Collider2D collision)
    {
        if (collision.gameObject.name.StartsWith("Wheel"))
        {

        }
        else if (collision.gameObject.name.StartsWith("Puddle"))
        {

        }
        else if (collision.gameObject.name.StartsWith("Shield"))
        {

        }
        else if (collision.gameObject.name.StartsWith("Arow"))
        {
            if (OutFromArow != null)
                OutFromArow();
        }
        else if (collision.gameObject.name.StartsWith("Car"))
        {

        }
        else if (collision.gameObject.name.StartsWith("Hole"))
        {

        }
    }
    protected void MoveToRoadside()
    {
        DestroyAllObstacles();
        Ypos = transform.position.y;
        // Duration is distance divided by 3, so the car moves at about 3 units per second; a
        // target 6 units away takes 2 seconds. CarInRoadside fires and the pump appears only once
        // the tween completes.
        transform.DOMove(roadsidePos, Vector3.Distance(transform.position, roadsidePos) / 3f).OnComplete(() =>
        {
            if (CarInRoadside != null)
                CarInRoadside();
            pump.SetActive(true);
        });

    }
    protected void MoveToBackPosition()
    {
        animationSpine.SetTrigger("Move");
        anim.SetTrigger("idle");
        // The target keeps the current x and puts y at -2.5, with z becoming 0. Steering is
        // re-enabled before the tween starts.
        Vector3 backPos = new Vector3(transform.position.x, -2.5f);
        pump.SetActive(false);
        CanMove(true);
        transform.DOMove(backPos, Vector3.Distance(transform.position, backPos) / 3f);
    }
    /// <summary>
    /// Single switch for steering. True samples the pointer once through Move, and false freezes
    /// the body and resets x through StopMove.
    /// </summary>
    protected void CanMove(bool value)
    {
        canMove = value;
        if (canMove)
        {
            Move();
        }
        else
        {
            StopMove();
        }
    }

    protected void DestroyAllObstacles()
    {
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        foreach (var item in obstacles)
        {
            Destroy(item);
        }
    }

    protected void MoveForvard()
    {
        // Clears the remaining obstacles and freezes steering, then slides along x to
        // pointDestination over five seconds.
        DestroyAllObstacles();         
        CanMove(false);
        transform.DOMoveX(pointDestination.position.x, 5f);
    }
}
