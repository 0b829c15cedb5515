using OBTAVEL;
using UnityEngine;

public class C_CamTransformTo3x4 : MonoBehaviour
{
    private int aspectRatio;
    public float corrVal = 1.2f;

    void Awake()
    {
        Camera camera = GetComponent<Camera>();

        // Delta between 4:3 and 16:9 drives how much the orthographic size grows.
        float delta = Utils.GetAspectDelta(4 / 3.0f, 16 / 9.0f);

        // corrVal scales the change; with delta 0.75 and corrVal 1.2 the size grows by 0.3.
        float diff = (1 - delta) * corrVal;

        // Abs makes the change only ever an increase, so the view widens and never shrinks.
        camera.orthographicSize += Mathf.Abs(diff);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
