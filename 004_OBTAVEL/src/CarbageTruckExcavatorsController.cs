/*
 * Drives a truck along the horizontal axis toward wherever the primary mouse button or touch is
 * held. Each object tagged Ground that enters its trigger grows a load sprite and a UI fill gauge.
 * The gauge step and growth step are read once in Start from the static getters of
 * Excavators.LevelExcavatorsController, so that controller's Awake must have run first. Holding
 * the pointer raises GarbageMove every frame, and a full gauge raises GarbageFull, which the level
 * controller uses to end the level.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using OBTAVEL;

public class CarbageTruckExcavatorsController : MonoBehaviour
{
    public GameObject particleGroundPrefab;
    public GameObject sprite;
    public Image indicator;

    /// <summary>
    /// Raised from FillIndicator on every added load once fillAmount reaches 1, so it can fire more
    /// than once; the level controller guards against that with its own flag.
    /// </summary>
    public static event Excavators.Callback GarbageFull;
    /// <summary>
    /// Raised on every held frame before movement is computed; the finger hint listens to it to
    /// restart its idle count.
    /// </summary>
    public static event Excavators.Callback GarbageMove;

    public ParticleSystem smokeSmall;

    private Rigidbody2D rb;
    private float lastX;
    private Animator animation;
    private GameObject particle;
    /// <summary>
    /// Accumulated load size; starts at 0 and grows by scaleIndicator per Ground load.
    /// </summary>
    private float scale;
    private float fillValue;
    private float scaleIndicator;
    void Start()
    {
        animation = gameObject.GetComponentInChildren<Animator>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        fillValue = Excavators.LevelExcavatorsController.GetFilledValue();
        scaleIndicator = Excavators.LevelExcavatorsController.GetScaleIndicator();
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            CheckTapMovement();
            
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // The release frame and frames with no button both clear the movement triggers and
            // zero the velocity, so the truck halts as soon as the pointer lets go.
            animation.ResetTrigger("MoveBack");
            animation.ResetTrigger("Move");

            animation.SetTrigger("Idle");

            rb.velocity = Vector2.zero;
        }
        else
        {
            animation.ResetTrigger("MoveBack");
            animation.ResetTrigger("Move");

            animation.SetTrigger("Idle");
            rb.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// A solid collision with Ground spawns a dust effect 1.5 units below the object and removes it
    /// without filling; only trigger contacts count as loads.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Ground"))
        {
            AudioController.PlaySound("Vusipaet zemly", StreamGroup.FX, 1, false);

            print("NO!!!!!!");
            particle = Instantiate(particleGroundPrefab);
            particle.transform.position = new Vector3(collision.gameObject.
                 transform.position.x, collision.gameObject.transform.position.y - 1.5f, 0);
            Destroy(collision.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Ground"))
        {
            AudioController.PlaySound("Vusipaet zemly", StreamGroup.FX, 1, false);
            FillByGround();
            FillIndicator();
            print("YES!!!!!!!");


            Destroy(collision.gameObject);
        }
    }

    void CheckTapMovement()
    {

        if (GarbageMove != null)
            GarbageMove();

        // Only the x of the world-space pointer is used; the truck keeps its own y.
        Vector2 screenTap = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // The animation follows how the pointer x changed since the last held frame, not where the
        // truck is: a pointer moving right plays MoveBack, moving left plays Move.
        if (screenTap.x > lastX)
        {
          smokeSmall.startLifetime = 0.8f;
            animation.SetTrigger("MoveBack");
            lastX = screenTap.x;
        }
        else if (screenTap.x < lastX)
        {
            smokeSmall.startLifetime = 0.8f;
           animation.SetTrigger("Move");
            lastX = screenTap.x;
        }
        else if(screenTap.x == lastX)
        {
            smokeSmall.startLifetime = 0.1f;
            animation.SetTrigger("Idle");
        }
        Vector2 carPosition = new Vector2(transform.position.x, transform.position.y);
        Vector2 targetX = new Vector2(screenTap.x, carPosition.y);
        // Velocity is five times the gap to the target x, and the y part is zero, so the truck
        // slows as it closes in: a 2-unit gap gives 10 units/s, a 0.2-unit gap gives 1.
        rb.velocity = new Vector2((targetX - (Vector2)transform.position).x,
        (targetX - (Vector2)transform.position).y) * 5;
    }

    void FillByGround()
    {
        // With scaleIndicator 1 the sprite targets scales 1 to 5; from the sixth load scale
        // reaches 6 and the sprite stops growing, though scale keeps counting.
        scale+=scaleIndicator;
        if (scale < 6)
        {
            sprite.transform.DOScale(scale, 1);
        }
    }

    public void FillIndicator()
    {
        // With fillValue 0.2 the gauge reaches 1 on the fifth load.
        indicator.fillAmount = indicator.fillAmount + fillValue;

        if (indicator.fillAmount >= 1)
        {
            indicator.fillAmount = 1;

            if (GarbageFull != null)
                GarbageFull();
        }
    }
}
