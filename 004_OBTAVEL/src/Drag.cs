using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A drag hint: the hand moves through the path's points, read when it is played, in duration seconds.
/// </summary>
public class Drag : FingerGesture
{
    private readonly Transform[] path;
    private readonly float duration;
    private readonly PathType pathType;
    private readonly PathMode pathMode;

    public Drag(Transform[] path, float duration, PathType pathType, PathMode pathMode)
    {
        this.path = path;
        this.duration = duration;
        this.pathType = pathType;
        this.pathMode = pathMode;
    }

    internal override void Play(Transform hand)
    {
        Vector3[] points = Array.ConvertAll(path, point => point.position);
        hand.position = points[0];
        hand.DOPath(points[1..], duration, pathType, pathMode).SetLoops(loops, loopType);
    }
}
