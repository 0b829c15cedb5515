using DG.Tweening;
using OBTAVEL_Tutorials;
using UnityEngine;

/// <summary>
/// Keeps the scene's one hint hand, an object with a blank placeholder sprite; the FingerTutorial last played holds it.
/// </summary>
public static class FingerManager
{
    private static GameObject hand;
    private static FingerTutorial owner;

    /// <summary>
    /// Makes the hidden hand unless the scene has it already.
    /// </summary>
    public static void Init()
    {
        if (hand != null)
            return;
        hand = new GameObject("FingerPrefab(Clone)");
        hand.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        hand.SetActive(false);
    }

    /// <summary>
    /// Gives the hand to tutorial, shown, unparented and with no tween of an earlier hint.
    /// </summary>
    internal static Transform Take(FingerTutorial tutorial)
    {
        Init();
        owner = tutorial;
        hand.transform.DOKill();
        hand.transform.SetParent(null, true);
        hand.transform.localScale = Vector3.one;
        hand.SetActive(true);
        return hand.transform;
    }

    internal static bool Holds(FingerTutorial tutorial)
    {
        return owner == tutorial && hand != null;
    }

    internal static void Release(FingerTutorial tutorial)
    {
        if (!Holds(tutorial))
            return;
        owner = null;
        hand.transform.DOKill();
        hand.SetActive(false);
    }
}
