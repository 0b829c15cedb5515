/*
 * Spins a cogwheel about Z at speed, in the direction set by turnLeft. In Awake it builds tooth
 * markers by cloning point around the wheel centre: CogQuantity clones go into points_1, plus one
 * half-step clone as point_2 if none was assigned. AnimationHideCogwheel stops the spin and slides
 * the wheel down. When the wheel leaves the view it is deactivated and returned to its start
 * position. SetRadius stores two radii and a rotation that OnDisable restores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TorqueScript : MonoBehaviour
{
    [SerializeField] GameObject point;
    Vector3 startPosition;
    IEnumerator HideCogwheel;
    Quaternion cogwheelQuaternion;
    float radiusCogwheel;
    public float RadiusCogwheel => radiusCogwheel;
    float radiusJoin;
    public float RadiusJoin => radiusJoin;
    public GameObject point_2;

    public float speed;
    public bool turnLeft;
    public int CogQuantity;
    public List<GameObject> points_1;

    private void Awake()
    {
        Vector3 pointPosition = Vector3.zero;
        // Without a template point, Awake builds no markers at all.
        if (point != null)
            pointPosition = point.transform.localPosition;
        else
            return;
        // Divides the circle evenly, so 12 cogs give 30 degrees per tooth.
        float stepAngle = (360f / CogQuantity);

        if (point_2 == null)
        {
            // point_2 lies half a tooth step from point. With 12 cogs, stepAngle is 30 and point_2
            // sits 15 degrees around.
            Vector3 pos2 = Quaternion.AngleAxis(stepAngle / 2, Vector3.forward) * pointPosition;
            point_2 = Instantiate(point, pos2, Quaternion.identity);
            point_2.transform.SetParent(transform, false);
            point_2.name = "point_2";
        }
        // Despite its name, this call creates the points_1 markers.
        RotateCogwheel();
    }
    private void OnDisable()
    {
        // Restores the rotation last passed to SetRadius, undoing the spin.
        transform.localRotation = cogwheelQuaternion;
    }

    void Start()
    {
        // Recorded in world space so the hide slide can be undone.
        startPosition = transform.position;
    }

    void Update()
    {
        // The angle is speed degrees per second about local Z. turnLeft gives positive,
        // counterclockwise turns.
        if (turnLeft)
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * speed));
        else
            transform.Rotate(new Vector3(0, 0, -(Time.deltaTime * speed)));
    }        
    public void SetSpeed(float s)
    {
        speed = s;
    }
    public void AnimationHideCogwheel()
    {
        speed = 0;
        HideCogwheel = hideCogwheel();
        StartCoroutine(HideCogwheel);
    }
    public void OnBecameInvisible()
    {
        // Acts only once a hide has started. It stops the slide, hides the wheel and puts it back
        // at its start position.
        if(HideCogwheel != null)
        {
            StopCoroutine(HideCogwheel);
            gameObject.SetActive(false);
            transform.position = startPosition;
        }
    }
    public void RotateCogwheel()
    {
        if (point == null)
            return;
        Vector3 pointPosition = point.transform.localPosition;
        float stepAngle = (360f / CogQuantity);
        // Each call makes a new list and new clones. With 12 cogs the first clone sits at 30
        // degrees, and the twelfth at 360 lands back on point.
        points_1 = new List<GameObject>();
        for (int i = 0; i < CogQuantity; i++)
        {
            pointPosition = Quaternion.AngleAxis(stepAngle, Vector3.forward) * pointPosition;
            GameObject toothPoint = Instantiate(point, pointPosition, Quaternion.identity);
            toothPoint.name = "point_1";
            points_1.Add(toothPoint);
            toothPoint.transform.SetParent(transform, false);
        }
    }
    IEnumerator hideCogwheel()
    {
        while (true)
        {
            // Moves 10 units per second toward (0, -10, 0). The loop never ends by itself and is
            // stopped only in OnBecameInvisible.
            gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, -10, 0), 10f * Time.deltaTime);
            yield return null;
        }        
    }

    public void SetRadius(float radiusJoin, float radiusCogwheel, Quaternion q)
    {
        // Kept for other scripts, which read them through RadiusJoin and RadiusCogwheel.
        this.radiusJoin = radiusJoin;
        this.radiusCogwheel = radiusCogwheel;
        cogwheelQuaternion = q;
    }
}
