/*
 * A player-driven road vehicle. Start caches its start position, both Animators and the
 * Rigidbody2D, then reads the shared controller's firstRoatPlay flag. If the flag is clear it
 * starts the child "Move" animation; if set, it holds still with the Martin object shown until
 * On_LetsGo restores control. While canMove is true, holding the left mouse button calls the
 * inherited Move each frame, and releasing it calls StopMove.
 */
using UnityEngine;

public class AvtokranRoad : ATransport {

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        animationSpine = transform.GetChild(0).gameObject.GetComponent<Animator>();
        anim = gameObject.GetComponent<Animator>();
        roadsidePos = new Vector3(transform.position.x,0.12f);
        canMove = true;

        rb = gameObject.GetComponent<Rigidbody2D>();
        

        // The else-if tests the inverse condition, so exactly one branch runs per Start.
        if(!MainRoadAndWorkshopController.Instance.firstRoatPlay){
            animationSpine.SetTrigger("Move");
        }else if(MainRoadAndWorkshopController.Instance.firstRoatPlay){
            canMove = false;
            Martin.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(canMove){
            if(Input.GetMouseButton(0)){
                Move();
            }

            if(Input.GetMouseButtonUp(0)){
                StopMove();
            }
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
         
      CheckCollisionIn(collision);
      
    }

    protected void OnTriggerExit2D(Collider2D collision)
    {
      CheckCollisionOut(collision);
    }

    /// <summary>
    /// Entering, staying in or leaving any solid contact all call StopMove.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision) {
        StopMove();
    }

    void OnCollisionExit2D(Collision2D collision) {
        StopMove();
    }

    void OnCollisionEnter2D(Collision2D collision) {
        StopMove();
    }

    public override void On_LetsGo(){
        canMove = true;
        animationSpine = transform.GetChild(0).gameObject.GetComponent<Animator>();
        animationSpine.SetTrigger("Move");
    }
}
