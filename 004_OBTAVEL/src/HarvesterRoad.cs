/*
 * Drives a harvester that the player moves by holding the mouse button. Start records the start
 * and roadside positions, the Animators and the Rigidbody2D. On a first road play the harvester
 * stays frozen with Martin shown until On_LetsGo enables it and fires the move trigger. While
 * enabled, Update calls Move each frame the button is held and StopMove on release.
 */
using UnityEngine;
using Spine.Unity;

public class HarvesterRoad : ATransport
{
    void Start()
    {
        startPos = transform.position;
        animationSpine = gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>();
        anim = gameObject.GetComponent<Animator>();
        roadsidePos = new Vector3(transform.position.x, 0.12f);
        canMove = true;
        rb = gameObject.GetComponent<Rigidbody2D>();
        if (!MainRoadAndWorkshopController.Instance.firstRoatPlay)
        {
            animationSpine.SetTrigger("Move");
        }
        else if(MainRoadAndWorkshopController.Instance.firstRoatPlay)
        {
            canMove = false;
            Martin.SetActive(true);
        }
    }

    void Update()
    {
        if(canMove)
        {
            if (Input.GetMouseButton(0))
            {
                Move();
            }
            if (Input.GetMouseButtonUp(0))
            {
                StopMove();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
       CheckCollisionIn(collision);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        CheckCollisionOut(collision);
    }

    /// <summary>
    /// Any solid contact, whether it is starting, continuing or ending, halts movement; only
    /// trigger overlaps go through the collision checks.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        StopMove();
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        StopMove();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        StopMove();
    }

    public override void On_LetsGo()
    {
        canMove = true;
        animationSpine = gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>();
        animationSpine.SetTrigger("Move");
    }

}
