/*
 * Holds one level's Inspector data: its number, background sprite, where the level and the lamp go
 * and the lamp's Z angle, plus the pieces whose RightPosition PipingManager checks and the
 * controllers it subscribes to.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    [SerializeField]
    private int levelNumber;
    public int LevelNumber { get { return levelNumber; } }
    [SerializeField]
    private Sprite fon;
    public Sprite Fon { get { return fon; } }
    [SerializeField]
    private Vector3 levelPosition;
    public Vector3 LevelPosition { get { return levelPosition; } }
    [SerializeField]
    private Vector3 lampPosition;
    public Vector3 LampPosition { get { return lampPosition; } }
    [SerializeField]
    private float lampAnglePosition;
    public float LampAnglePosition { get { return lampAnglePosition; } }
    public List<PipingInfo> pipingInfoList;
    public List<PipingController> pipingListControllers;
}
