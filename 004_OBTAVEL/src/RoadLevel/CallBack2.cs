/*
 * Declares a void delegate type whose callbacks receive one GameObject, target.
 */
using UnityEngine;

namespace RoadLevel
{
    public delegate void CallBack2(GameObject target);
}
