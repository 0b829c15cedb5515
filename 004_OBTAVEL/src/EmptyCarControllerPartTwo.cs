/*
 * An empty car for the second excavator level, with all its behaviour inherited.
 */
using DG.Tweening;
using UnityEngine;

public class EmptyCarControllerPartTwo : ACarExcavators, IMovable
{
    public EmptyCarControllerPartTwo()
    {
    }
}
