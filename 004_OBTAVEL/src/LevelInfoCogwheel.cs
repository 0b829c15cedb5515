/*
 * Data on a level prefab: a start position and the axles the gear manager takes over.
 */
using System.Collections.Generic;
using UnityEngine;


public class LevelInfoCogwheel : MonoBehaviour {


    [SerializeField]
    private Vector3 startPosition;

    public Vector3 StartPosition {
        get { return startPosition; }
    }

    public List<AxisController> axis;

}
