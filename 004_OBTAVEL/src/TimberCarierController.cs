/*
 * Slides this object in and out of view along local x in response to harvester level events, and
 * fills an indicator and body sprites as trunk pieces arrive. On start it records its in-play
 * position and an out-of-play position 11 units to the left. Each move is a two-second tween that
 * ends with the Idle trigger. During sawing the object is reparented, first to TempParent and then
 * to CameraParent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TimberCarierController : MonoBehaviour {

    public static event Harvester.Callback MustGoGarbageTruck;

    public SpriteRenderer [] spritesGroup;

    public GameObject TempParent;
    public GameObject CameraParent;

    public Image indicator;
	public Animator animation;
    private Transform transf;
	private Vector3 positionInPlay;
	private Vector3 positionOutPlay;
    private int indexSprite = 0;

	// Use this for initialization
	void Start () {
        transf = gameObject.GetComponent<Transform>();
        positionInPlay = transf.localPosition;
		// The two-argument Vector3 sets z to 0, but Move only uses x.
		positionOutPlay = new Vector3(transf.localPosition.x - 11, transf.localPosition.y);
	}

	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable() {
        HarvesterController.SawingStart += On_ButtonSawDown;
        MainTreeMovableController.TrunkSetInPosition += On_TrunkSetInPosition;
        Harvester.LevelHarvesterController.DemonstrateFinished += OnStartPosition;
        Harvester.LevelHarvesterController.LevelFinished += On_LevelFinished;

        HarvesterController.Sawing1Finish += SetTempParent;
        HarvesterController.SawingProcessFinished += SetCameraParent;
    }

    void OnDisable() {
        HarvesterController.SawingStart -= On_ButtonSawDown;
        MainTreeMovableController.TrunkSetInPosition -= On_TrunkSetInPosition;
        Harvester.LevelHarvesterController.DemonstrateFinished -= OnStartPosition;
        Harvester.LevelHarvesterController.LevelFinished -= On_LevelFinished;

        HarvesterController.Sawing1Finish -= SetTempParent;
        HarvesterController.SawingProcessFinished -= SetCameraParent;
    }

    private void On_ButtonSawDown() {
        animation.SetTrigger("MooveBack");
        Move(positionInPlay);
    }

    private void On_SawingProcessFinished() {
        animation.SetTrigger("Moove");
        Move(positionOutPlay);
    } 

    private void On_TrunkSetInPosition() {
        FillIndicator();
        FillBody();

        // Each arrival adds a tenth to the indicator and reveals one more sprite. Once
        // countTrunksPartMoved exceeds 1, it also waits a second, raises MustGoGarbageTruck and
        // drives out.
        if (Harvester.LevelHarvesterController.Instance.countTrunksPartMoved > 1)
        {
            DOVirtual.DelayedCall(1f, () =>
            {
                if (MustGoGarbageTruck != null)
                    MustGoGarbageTruck();

                animation.SetTrigger("Moove");
                Move(positionOutPlay);
            });

        }
        
    }

    void OnStartPosition()
    {
        animation.SetTrigger("Moove");
        Move(positionOutPlay);
    }

    private void On_LevelFinished() {
		animation.SetTrigger("MooveBack");
		Move(positionInPlay);
	}

    private void Move(Vector3 pos) {
        // Only local x is tweened, and the false turns off integer snapping.
        transf.DOLocalMoveX(pos.x, 2f, false).OnComplete(() => {animation.SetTrigger("Idle");});
	}

    private void SetTempParent()
    {
        transform.SetParent(TempParent.transform);
    }
    private void SetCameraParent()
    {
        transform.SetParent(CameraParent.transform);
    }

    private void FillBody()
    {
        ActivateSpriteInSpritesGroup();
    }

    private void ActivateSpriteInSpritesGroup()
    {
        // Sprites are revealed in array order; once every sprite is on, further calls do nothing.
        if (indexSprite < spritesGroup.Length)
        {
            spritesGroup[indexSprite].enabled = true;
            indexSprite++;
        }
    }

    private void FillIndicator()
    {
        // About ten arrivals take an empty indicator to full, and any value at or above 1 is
        // pinned to exactly 1.
        if (indicator.fillAmount < 1)
        {
            indicator.fillAmount += 0.1f;
        }

        if (indicator.fillAmount >= 1)
        {
            indicator.fillAmount = 1;
        }
    }

}
