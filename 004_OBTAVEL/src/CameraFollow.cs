/*
 * Places the camera at a fixed offset from the followed transform every frame, at z -10.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform followingObject;

	public float duration = 1.5f;

	public Vector2 offset = new Vector2(6f, -1f);

	void Start()
	{

		// Forces the x offset positive, so (-6, -1) becomes (6, -1) and the camera stays to the
		// target's right.
		offset = new Vector2(Mathf.Abs(offset.x), offset.y);

		FindPlayer();
	}

	public void FindPlayer(){

		if (followingObject)
		{
			transform.position = new Vector3(followingObject.position.x + offset.x,
				followingObject.position.y + offset.y, -10);
		};
	}

	void Update()
	{
		if (followingObject)
		{
			Vector3 needPosition = new Vector3(followingObject.position.x + offset.x,
				followingObject.position.y + offset.y, -10);

			transform.position = needPosition;

		};

    }


}
