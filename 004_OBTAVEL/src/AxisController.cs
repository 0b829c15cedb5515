/*
 * Keeps the gears that can sit on one axle and tracks which of them is fitted. Gears are reached
 * by index or by GameObject name. Touch handlers are registered with EasyTouch in OnEnable and
 * removed in OnDisable. Releasing a touch on the axle hides the fitted gear, clears ActiveCogwheel
 * and raises RemovedCogwheelEvent with this axle's number. When mainAxis is set, Start clones the
 * axle's own object as a child set slightly toward negative z, and Update spins that clone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AxisController : MonoBehaviour
{
    /// <summary>
    /// Candidate gears for this axle; the indexer, Count and GetCogwheel all read this list, so its
    /// order is the index order.
    /// </summary>
    [SerializeField]
    private List<TorqueScript> list;
    [SerializeField]
    private int axisNumber;

    public int AxisNumber {
        get { return axisNumber; }
    }

    private GameObject mainAxisImage;
    private SpriteRenderer render;

    /// <summary>
    /// The gear fitted on this axle, or null when none is; it is set from outside through
    /// ActiveCogwheel and cleared here when a touch is released.
    /// </summary>
    private TorqueScript activeCogwheel;

    /// <summary>
    /// Raised with axisNumber after a touch release removes the fitted gear.
    /// </summary>
    public Action<int> RemovedCogwheelEvent;

    public bool mainAxis;
    public TorqueScript ActiveCogwheel
    {
        get { return activeCogwheel; }
        set { activeCogwheel = value; }
    }
    public void OnEnable()
    {

        // Zero counts as unassigned; a message is printed, but the component keeps running.
        if(axisNumber == 0)
        {
            print(this + "назначь номер оси!");
        }


        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnTouchEnd;


    }

    public void OnDisable()
    {

        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnTouchEnd;

    }

    // Use this for initialization
    void Start()
    {
        render = GetComponent<SpriteRenderer>();


        if (mainAxis)
        {
            

            // The clone copies this whole object, this script included, so its collider and
            // AxisController are destroyed, which keeps touches from picking it and keeps it from
            // running this logic.
            mainAxisImage = Instantiate(gameObject);

            Destroy(mainAxisImage.GetComponent<Collider2D>());
            Destroy(mainAxisImage.GetComponent<AxisController>());



            mainAxisImage.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f);
            mainAxisImage.transform.SetParent(transform);
            
            


        }
    }


    void Update()
    {
        if(mainAxis && mainAxisImage != null)
        {
            // Turns 50 degrees per second about z in the negative direction, scaled by frame time
            // so the rate does not depend on frame rate.
            mainAxisImage.transform.Rotate(0, 0, -(Time.deltaTime * 50));
        }
    }


    public TorqueScript this[int index]
    {
        get
        {


            return list[index];
        }
    }

    public int Count
    {
        get
        {
            return list.Count;
        }
    }

    /// <summary>
    /// Linear search by GameObject name; it returns the first match, or null when nothing matches.
    /// </summary>
    public TorqueScript GetCogwheel(string name)
    {
        foreach (var item in list)
        {
            if (item.gameObject.name == name)
            {
                return item;
            }
        }


        return null;
    }

    void OnTouchStart(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject)
        {
            
        }
    }


    void OnTouchEnd(Gesture gesture)
    {
        if (gesture.pickedObject  == gameObject)
        {
            
            // Unity's bool conversion is false both for null and for a destroyed object.
            if(activeCogwheel)
            {
                activeCogwheel.GetComponent<TorqueScript>().AnimationHideCogwheel();
                activeCogwheel = null;

                if(RemovedCogwheelEvent != null)
                {
                    RemovedCogwheelEvent(axisNumber);
                }
                
            }
        }
    }

    public string GetColour()
    {
        // Takes the text before the first underscore of the object name, so "red_axis" gives
        // "red"; a name with no underscore comes back whole.
        string[] colourMass = gameObject.name.Split("_".ToCharArray());
        


        return colourMass[0];
    }

}
