using DG.Tweening;
using UnityEngine;

/// <summary>
/// A drag-and-drop hint: the hand carries from the path's first point to its last.
/// </summary>
public class DragNDrop : Drag
{
    public DragNDrop(Transform[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        : base(path, duration, pathType, pathMode)
    {
    }
}
