using UnityEngine;

/// <summary>
/// A seedling that can be tapped or dragged onto a stump.
/// </summary>
public interface IObject
{
    bool IsCanTap();
    bool IsCanDrag();
    bool IsStay();
    void TapOn();
    void SetTapPossibility(bool value);
    void SetDragPossibility(bool value);
    void SetStay(bool value);
    void SetSortingSpriteOrder(int index);
    void SetLayer(int layer);
    void ColliderOn();
    void UnsubscribeEvent();
    void ChangeTag();
    void ShowSeedlingStump();
    /// <summary> Returns the move's duration in seconds. </summary>
    float MoveToDestination(Vector3 destin);
}
