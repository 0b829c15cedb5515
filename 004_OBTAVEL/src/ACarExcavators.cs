/*
 * Moves a vehicle by tween toward the PointTrunkDestin object and pauses it once near the
 * PointStop object. Start sets the speed and pause length from the level age, then calls Move.
 * Stop kills the tween and raises stopCar; after the pause it resumes Move from where the car
 * stands and raises goCar. Finishing either tween destroys the car.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL.Audio;
using OBTAVEL;

public class ACarExcavators : MonoBehaviour, IMovable
{
    public Animator animation;
    public GameObject particleGroundPrefab;

    protected Transform posDestination;
    protected float moveSpeed;

    private GameObject particle;
    private Transform posBackDestnation;
    private GameObject pointStop;
    private int age;
    private bool stop;
    private float stopDration;

    public static event Excavators.Callback stopCar;
    public static event Excavators.Callback goCar;

    private void Update()
    {
        // The stop flag makes the halt one-shot; without it the car would stop again on every
        // frame it stays within 0.3 units.
        if (CheckDistanceToPoint() && !stop)
        {
            stop = true;
            Stop();
        }
    }

    void Start()
    {
        // Age 2 gives 7 units/s with a 4 s pause and age 5 gives 10 units/s with a 3 s pause; any
        // other age leaves both fields unchanged.
        if (LevelExcavatorsControllerPartTwo.GetAge() == 2)
        {
            moveSpeed = 7;
            stopDration = 4;
        }
        if (LevelExcavatorsControllerPartTwo.GetAge() == 5)
        {
            moveSpeed = 10;
            stopDration = 3;
        }

        pointStop = GameObject.FindGameObjectWithTag("PointStop");
        // Each tag must match an object in the scene, or reading .transform throws.
        posDestination = GameObject.FindGameObjectWithTag("PointTrunkDestin").transform;
		posBackDestnation = GameObject.FindGameObjectWithTag("PointTreeGenerate").transform;

        Move();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Ground"))
        {
            AudioController.PlaySound("Vusipaet zemly", StreamGroup.FX, 1);
            print("NO!!!!!!");
            particle = Instantiate(particleGroundPrefab);
            // Dust spawns 1.5 units below the ground piece, which is then destroyed.
            particle.transform.position = new Vector3(collision.gameObject.transform.position.x, collision.gameObject.transform.position.y - 1.5f, 0);
            Destroy(collision.gameObject);
        }
    }

    private bool CheckDistanceToPoint()
    {
        if (Vector3.Distance(transform.position, pointStop.transform.position) < 0.3f)
        {
            return true;
        }

        return false;
    }

    public virtual void Move()
    {
        // Duration is distance over speed, which keeps the speed constant: 14 units at speed 7
        // takes 2 s. StopTween kills the tween by its id 1.
        transform.DOMove(posDestination.position, Vector3.Distance(transform.position, posDestination.position) / moveSpeed)
            .SetEase(Ease.Linear)
			.SetId(1)
			.OnComplete(() =>
            {
                Destroy(gameObject);
            });
    }

    public void StopMove()
    {
        animation.SetTrigger("MoveBack");
        // Returns to PointTreeGenerate in a fixed 2 s whatever the distance; with no id set,
        // StopTween does not touch this tween.
        transform.DOMove(posBackDestnation.position, 2)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                Destroy(gameObject);
            });
    }

    public void PostEvent()
    {
        if (stopCar != null)
            stopCar();
    }

	public void StopTween()
	{
		DOTween.Kill(1);
	}

	public virtual void Stop()
	{
		StopTween();
		animation.SetTrigger("Idle");
        PostEvent();

        DOVirtual.DelayedCall(stopDration, () =>
        {
            animation.SetTrigger("Move");
            Move();
            
            if (goCar != null)
                goCar();
        });
    }
}
