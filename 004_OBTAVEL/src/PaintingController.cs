/*
 * Drives the spray-painting level. While painting is allowed, holding the mouse moves a spray tool
 * toward the clamped pointer position and paints the texture under a drawing point. The
 * PaintingTexture.finishPaint event ends the level by turning off input, the spray and the finger
 * hint and reporting a score. A static startSpray event is raised on each press, and a static
 * instance gives other code access to this controller.
 */
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PaintingController : MonoBehaviour
{
    public static event LevelParting.Callback startSpray;

    private static PaintingController instance;
    public static PaintingController Instance
    {
        get { return instance; }
    }

    private bool fingerHint;

    private bool paintingProcess;

    [SerializeField] private Transform _spray;
    [SerializeField] private Transform _pointToDraw;
    [SerializeField] private PaintingTexture _texture;
    [SerializeField] private GameObject gmFingerHint;

    private bool _followToMouse;

    private int age;

    private void Awake()
    {
        // The first instance becomes the singleton, and any later copy destroys its whole
        // GameObject at once.
        if (instance == null)
        {
            instance = this;
        } else
        {
            DestroyImmediate(gameObject);
        }
    }

    private void Start()
    {
        paint = true;
        age = BufferManager.GetVar<int>(BufferManagerData.Vars.Age);
        // The finger hint object is activated only when the stored age is 2.
        if (age == 2) { fingerHint = true; }

        AudioControllerBase.Release(false);

        AudioControllerBase.PlayMusic("BGExcavators", 1f, true);
        AudioController.PlaySound("Byldozer", StreamGroup.FX, 1.0f, true);
        AudioController.PlaySound("more", StreamGroup.FX, 1.0f, true);
        AudioController.PlaySound("p-131", StreamGroup.VOICE, 1.0f, false);

        if (fingerHint) { gmFingerHint.SetActive(true); }
    }

    private void OnEnable()
    {
        PaintingTexture.finishPaint += FinishLevel;
    }

    private void OnDisable()
    {
        PaintingTexture.finishPaint -= FinishLevel;
    }

    /// <summary>
    /// Gates all input in Update: it is true from Start and becomes false once FinishLevel runs.
    /// </summary>
    private bool paint;

    private void Update()
    {
        if (paint)
        {
            if (Input.GetMouseButtonDown(0))
            {
                paintingProcess = true;
                if (startSpray != null) { startSpray(); }
                // start painting

                _spray.GetComponent<Animator>().SetBool("isOpen", true);
                AudioController.PlaySound("Kraska", StreamGroup.FX, 1.0f, true);
            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Z is fixed at 10 before the x and y clamps.
                mousePosition.z = 10;

                // Clamps the target to x in [-0.5, 9.7] and y in [-4.2, 0.5], so a pointer at
                // world (12, 3) sends the spray toward (9.7, 0.5).
                if (mousePosition.x < -0.5f) { mousePosition.x = -0.5f; }
                if (mousePosition.x > 9.7f) { mousePosition.x = 9.7f; }
                if (mousePosition.y > 0.5f) { mousePosition.y = 0.5f; }
                if (mousePosition.y < -4.2f) { mousePosition.y = -4.2f; }

                // A 0.1-second tween starts on every frame the button is held, so the spray trails
                // the pointer. Painting then uses _pointToDraw's current position, not the
                // pointer.
                _spray.DOMove(mousePosition, 0.1f);

                _texture.ChangeTexture(_pointToDraw.position);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                paintingProcess = false;

                // end painting
                AudioControllerBase.StopSound("Kraska");

                _spray.GetComponent<Animator>().SetBool("isOpen", false);
            }
        }
    }

    private void FinishLevel()
    {
        // Hint fingers are stopped before their object is deactivated.
        gmFingerHint.GetComponent<LevelPaintingFinger>().StopFingers();
        gmFingerHint.SetActive(false);

        LevelStatisticsPanel.Instance.ScoringLevelInResult(10f, 10f);

        _spray.gameObject.SetActive(false);

        AudioControllerBase.StopSound("Kraska");

        paint = false;
    }

    public bool IsPaintingInProcess()
    {
        return paintingProcess;
    }
}
