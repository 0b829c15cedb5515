using DG.Tweening;
using UnityEngine;

/// <summary>
/// A gesture that the hint hand shows (Tap, Drag, DragNDrop); FingerTutorial plays it.
/// </summary>
public abstract class FingerGesture
{
    internal int loops = 1;
    internal LoopType loopType;

    public FingerGesture SetLoops(int loops, LoopType loopType = LoopType.Restart)
    {
        this.loops = loops;
        this.loopType = loopType;
        return this;
    }

    /// <summary>
    /// Puts the hand at the gesture's start and starts its tween on the hand's transform.
    /// </summary>
    internal abstract void Play(Transform hand);
}
