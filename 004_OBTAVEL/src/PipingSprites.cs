/*
 * Holds the five wire-piece sprites, one per piece shape, set in the Inspector and exposed
 * read-only.
 */
using DG.Tweening;
using UnityEngine;

public class PipingSprites : MonoBehaviour
{
    [SerializeField]
    private Sprite pipe;
    public Sprite Pipe { get { return pipe; } }

    [SerializeField]
    private Sprite triangle;
    public Sprite Triangle { get { return triangle; } }

    [SerializeField]
    private Sprite angle;
    public Sprite Angle { get { return angle; } }

    [SerializeField]
    private Sprite cross;
    public Sprite Cross { get { return cross; } }

    [SerializeField]
    private Sprite start_end;
    public Sprite Start_end { get { return start_end; } }
}
