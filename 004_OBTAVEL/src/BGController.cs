/*
 * Tiles a scrolling background. Each frame it compares a control point's x with the centre of the
 * current background sprite. Once the point passes that centre in the direction set by the
 * harvester's move events, it spawns a new piece butted against the current piece's edge.
 * MoveToRight holds that direction and is static, so every instance shares it. The old, current
 * and new pieces rotate through three fields, so the piece two generations back is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
public class BGController : MonoBehaviour
{
	public GameObject pointControl;
	public GameObject background;
    public GameObject prefab;
	private GameObject oldBG;
	private GameObject newBG;
	private GameObject currentBG;

	Vector2 posSpriteGenerate;
	SpriteRenderer currentSpriteRenderer;

	/// <summary>
	/// Starts at 0, so the first pick is always index 1. Random.Range(0, 2) only yields 0 or 1 and
	/// repeats are rejected, so the picks strictly alternate; bgSprites needs at least two entries.
	/// </summary>
	int lastIndexBG;

	public List<SpriteRenderer> bgSprites = new List<SpriteRenderer>();

	public static int MoveToRight = 0;
	public float ofsetX = 0.1f;
	private bool firstTime = true;

	void Start()
	{
		oldBG = currentBG = background;
		currentSpriteRenderer = background.GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		CheckPointPosition();
	}

	void OnEnable()
	{
		HarvesterController.MoveRight += On_ButtonRightDown;
		HarvesterController.MoveLeft += On_ButtonLeftDown;
	}

	void OnDisable()
	{
		HarvesterController.MoveRight -= On_ButtonRightDown;
		HarvesterController.MoveLeft -= On_ButtonLeftDown;
	}

	void On_ButtonRightDown()
	{
		ChangeDirection(1);
	}

	void On_ButtonLeftDown()
	{
		ChangeDirection(-1);
	}

	void CheckPointPosition()
	{
		// After a spawn the new piece becomes current and its centre lies ahead of the point, so
		// this stays false until the point reaches that centre. MoveToRight at 0 spawns nothing.
		if (pointControl.transform.position.x >= currentSpriteRenderer.bounds.center.x
			&& MoveToRight == 1)
		{
			GenerateNextBG(1);
		}
		else if (pointControl.transform.position.x < currentSpriteRenderer.bounds.center.x
			 && MoveToRight == -1)
		{
			GenerateNextBG(-1);
           
		};
	}


	public void GenerateNextBG(int direction)
	{
		GameObject previousBG = oldBG;


		SpriteRenderer nextSprite = GetNextSprite();

		// Example: current centre x 0, extents x 5, direction 1 gives edge 5. A new piece with
		// extents 5 is centred at 10, then shifted back by ofsetX to 9.9 so the pieces overlap
		// slightly; y is always set to 0.
		Vector2 edgeCurrent = currentSpriteRenderer.bounds.center +
										currentSpriteRenderer.bounds.extents * direction;

		Vector2 extentesNewBG = nextSprite.bounds.extents;

		Vector2 newPosition = edgeCurrent + (extentesNewBG * ( direction));

        newBG = Instantiate(prefab);

		oldBG = currentBG;
		currentBG = newBG;

        newBG.transform.position = new Vector2(newPosition.x - (ofsetX * direction), 0);

		currentSpriteRenderer = newBG.GetComponent<SpriteRenderer>();
		currentSpriteRenderer.sprite = nextSprite.sprite;

		// On the first call previousBG is still the starting background, which is also the piece
		// just tiled from, so it is kept.
		if (firstTime){
			firstTime = false;
			return;
		}
		Destroy(previousBG);
	}

	SpriteRenderer GetNextSprite()
	{
		int randomIndex = 0;
		do
		{
			randomIndex = Random.Range(0, 2);
		} while (randomIndex == lastIndexBG);

		lastIndexBG = randomIndex;

		return bgSprites[randomIndex];
	}

	void ChangeDirection(int value)
	{
		MoveToRight = value;
	}
}
