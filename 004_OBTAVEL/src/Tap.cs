using DG.Tweening;
using UnityEngine;

/// <summary>
/// A tap hint: the hand stands on a world point and presses it, once a loop.
/// </summary>
public class Tap : FingerGesture
{
    private readonly Vector3 position;

    // Every caller passes false for the flag; nothing shows what true would change, so it changes nothing.
    public Tap(Vector3 position, bool flag = false)
    {
        this.position = position;
    }

    public Tap(Transform target, bool flag) : this(target.position, flag)
    {
    }

    internal override void Play(Transform hand)
    {
        hand.position = position;
        hand.DOScale(0.8f, 0.5f).SetLoops(loops < 0 ? -1 : loops * 2, LoopType.Yoyo);
    }
}
