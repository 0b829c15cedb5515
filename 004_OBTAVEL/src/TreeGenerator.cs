/*
 * Spawns tree prefabs beside a reference position and destroys the oldest trees once more than ten
 * are tracked. On start, the reference is the Player-tagged object at age 5, or the
 * HarvesterTree-tagged object at age 2, where it is also stored on the level controller. Left and
 * right spawning can repeat every three seconds, each cancelling the other. A spawn is skipped
 * when an object named with Seedl, Stump or MainTree lies within 12 units.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeGenerator : MonoBehaviour {
	public GameObject treePrefab;
	public GameObject treePrefabFor2Plus;
	List<GameObject> treesList;
	Vector3 startPos;
	GameObject currentTree;
	float ofset = 10f;

	// Use this for initialization
	void Start () {
		treesList = new List<GameObject>();
		if(Harvester.LevelHarvesterController.Instance.GetAge() == 5)
		{
			startPos = GameObject.FindGameObjectWithTag("Player").transform.position;
		}
		if(Harvester.LevelHarvesterController.Instance.GetAge() == 2)
		{
			startPos = GameObject.FindGameObjectWithTag("HarvesterTree").transform.position;
			Harvester.LevelHarvesterController.Instance.treeGeneratePos = startPos;
		}
	}
	
	// Update is called once per frame
	void Update () {
		CheckList();
	}

	void FindStartPos()
	{
		startPos = GameObject.FindGameObjectWithTag("Player").transform.position;
	}

	public void GenerateNextTree(int direction)
	{
		currentTree = Instantiate(treePrefabFor2Plus);
		// Unlike the side spawners, this one chains: each new tree becomes the next startPos.
		// Repeated calls with direction 1 from x0 place trees at x0+8, x0+16, and so on.
		currentTree.transform.position = new Vector3(startPos.x + 8f * direction, startPos.y);
		Harvester.LevelHarvesterController.Instance.treeGeneratePos = currentTree.transform.position;
		startPos = currentTree.transform.position;
		treesList.Add(currentTree);
	}

	public void GenerateNextTreeRight()
	{
		FindStartPos();
		// FindStartPos refreshes the origin from the Player each time, so trees appear ofset (10)
		// units from the player's current x after a 12-unit ray checks that side.
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(startPos.x, startPos.y), Vector2.right, 12);
		print("hit collider -" + hit.collider);
		if (hit.collider != null)
		{
			if (hit.collider.gameObject.name.StartsWith("Seedl") || hit.collider.gameObject.name.StartsWith("Stump") || hit.collider.gameObject.name.StartsWith("MainTree"))
				return;
		}
		currentTree = Instantiate(treePrefab);
		currentTree.transform.position = new Vector3(startPos.x + ofset, startPos.y);
		Harvester.LevelHarvesterController.Instance.treeGeneratePos = currentTree.transform.position;
		treesList.Add(currentTree);
	}

	public void GenerateNextTreeLeft()
	{
		FindStartPos();
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(startPos.x, startPos.y), Vector2.left, 12);
		print("hit collider -" + hit.collider);
		if (hit.collider != null)
		{
			if (hit.collider.gameObject.name.StartsWith("Seedl") || hit.collider.gameObject.name.StartsWith("Stump") || hit.collider.gameObject.name.StartsWith("MainTree"))
				return;
		}
		currentTree = Instantiate(treePrefab);
		currentTree.transform.position = new Vector3(startPos.x - ofset, startPos.y);
		Harvester.LevelHarvesterController.Instance.treeGeneratePos = currentTree.transform.position;
		treesList.Add(currentTree);
	}

	public void GenerateNextTreeRepeatRight()
	{
		CancelInvoke("GenerateNextTreeLeft");
		// IsInvoking stops a second repeating call from stacking; the first spawn comes after 1 s,
		// then every 3 s.
		if (!IsInvoking("GenerateNextTreeRight"))
			InvokeRepeating("GenerateNextTreeRight", 1f, 3f);
	}

	public void GenerateNextTreeRepeatLeft()
	{
		CancelInvoke("GenerateNextTreeRight");
		if (!IsInvoking("GenerateNextTreeLeft"))
			InvokeRepeating("GenerateNextTreeLeft", 1f, 3f);
	}

	public void StopGenerate()
	{
		// Cancels every Invoke on this behaviour, both directions included.
		CancelInvoke();
	}

	private void CheckList()
	{
		// Removes at most one tree per frame, oldest first.
		if (treesList.Count > 10)
		{ 
			Destroy(treesList[0]);
			treesList.RemoveAt(0);
		}
	}
}
