/*
 * Slides a UI panel between a visible and a hidden anchored position with a linear DOTween, along
 * x, y or both depending on the Horizontal and Vertical flags. It also relays panel button presses
 * to ButtonPressEvent subscribers. The parameterless Show and Hide pass a callback that only
 * prints a message.
 */
using DG.Tweening;
using UnityEngine;

public class PanelController : MonoBehaviour
{
    public bool Horizontal;
    public bool Vertical;
    public delegate void MyDelegate();

    [SerializeField] private RectTransform panelRectTransform;
    [SerializeField][Range(-1000f, 1000f)] private float xInvisiblePosition;
    [SerializeField][Range(-1000f, 1000f)] private float xVisiblePosition;
    [SerializeField][Range(-1000f, 1000f)] private float yInvisiblePosition;
    [SerializeField][Range(-1000f, 1000f)] private float yVisiblePosition;
    [SerializeField][Range(1f, 20f)] private float speed;
    public System.Action<string> ButtonPressEvent;

    public void ShowPanel()
    {
        ShowPanel(() =>
        {
            print("no method");
        });
    }

    public void HidePanel()
    {
        HidePanel(() =>
        {
            print("no method");
        });
    }

    public void ShowPanel(MyDelegate del)
    {
        // With both Horizontal and Vertical set, two tweens start on the same RectTransform, both
        // to the target on both axes, and the callback runs once for each.
        if (Horizontal)
        {
            // An axis that is not being animated keeps its current value, read from
            // transform.localPosition, so a horizontal-only panel holds its present y.
            MovePanel(new Vector2(xVisiblePosition, Vertical ? yVisiblePosition : transform.localPosition.y), del);
        }
        if (Vertical)
        {
            MovePanel(new Vector2(Horizontal ? xVisiblePosition : transform.localPosition.x, yVisiblePosition), del);
        }
    }

    public void HidePanel(MyDelegate del)
    {
        if (Horizontal)
        {
            MovePanel(new Vector2(xInvisiblePosition, Vertical ? yInvisiblePosition : transform.localPosition.y), del);
        }
        if (Vertical)
        {
            MovePanel(new Vector2(Horizontal ? xInvisiblePosition : transform.localPosition.x, yInvisiblePosition), del);
        }
    }

    void MovePanel(Vector2 target, MyDelegate del)
    {
        // speed is the tween duration in seconds (1 to 20), not a rate, so larger values slide
        // more slowly.
        panelRectTransform.DOAnchorPos(target, speed).SetEase(Ease.Linear).OnComplete(() =>
        {
            del();
        });
    }

    public void PanelButtonPress(string state)
    {
        ButtonPressEvent?.Invoke(state);
    }

}
