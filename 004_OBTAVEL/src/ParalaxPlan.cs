/*
 * Keeps one parallax layer as a row of tiled sprites under BackgroundGroup. Init lines the tiles
 * up from the camera position plus Offset. MoveBackground then shifts the group left by the
 * forward shift times secondPlanParalax and sets its height from the camera. Once the leftmost
 * tile leaves the screen, it is recycled to the right end with the currently chosen sprite.
 */
using UnityEngine;
using System;


public class ParalaxPlan : MonoBehaviour {
	public float secondPlanParalax = 2.0f;
	/// <summary>
	/// This is compared with Random.value, which never exceeds 1, so the default of 30 picks a new
	/// sprite on every reposition call.
	/// </summary>
	public float backChangeInteval = 30;
	public float y_max_shift;

	public Sprite[] Sprites;
	public Transform BackgroundGroup;
	public Vector2 Offset;
	public Transform[] BacksT;
	public SpriteRenderer[] BacksSR;

    Vector3 tmpV3;

	// private
	int ActiveBackground, ActiveSprite;
	float SpriteShift, Overlap;
	float LeftBound, ScreenHalfWidth;

	// Non override functions
	public void Init (Vector2 CamPos, float screen_h_width) {
		if (BacksSR.Length > 0) {
			// Overlap is never assigned here, so tiles sit exactly one sprite width apart.
			SpriteShift = BacksSR[0].bounds.size.x + Overlap;
		}
		ScreenHalfWidth = screen_h_width;

		// first sprite
		ActiveSprite = 0;

		BackgroundGroup.position = new Vector3(
			CamPos.x + Offset.x,
			CamPos.y + Offset.y,
			BackgroundGroup.position.z);

		for (int i = 0; i < BacksT.Length; i++) {
			BacksT[i].localPosition = Vector2.right * (i * SpriteShift + i * Overlap);
			BacksSR[i].sprite = Sprites[ActiveSprite];
		}

		ActiveBackground = 0;
	}

	//everything is in world Coordinates
	public void MoveBackground (Vector2 shift, Vector2 CamPos, float max_paralax) {
		// plan move
		tmpV3 = BackgroundGroup.position;
		if (shift.x > 0) {
			tmpV3.x -= shift.x * (secondPlanParalax);
		}
		// Example: factor 1, max 2, shift.y 0 and y_max_shift 4 place the group 0.5 × 1 × 4 = 2
		// above camera y plus Offset.y; a layer whose factor equals max gets no extra height.
		tmpV3.y = CamPos.y + Offset.y + (1 - (secondPlanParalax) / (max_paralax)) * (1f - shift.y) * y_max_shift;
		BackgroundGroup.position = tmpV3;
		RepositionBackground(CamPos.x);
	}

	//everything is in world Coordinates
	public void MoveBackgroundBack (Vector2 shift, Vector2 CamPos, float max_paralax) {
		// plan move
		tmpV3 = BackgroundGroup.position;
		if (shift.x < 0) {
			tmpV3.x -= shift.x * (secondPlanParalax);
		}
		tmpV3.y = CamPos.y + Offset.y + (1 - (secondPlanParalax) / (max_paralax)) * (1f - shift.y) * y_max_shift;
		
		BackgroundGroup.position = tmpV3;
	}

	//everything is in world Coordinates
	private void RepositionBackground (float cam_pos) {
		if (BacksT.Length > 0) {
			LeftBound = cam_pos - ScreenHalfWidth - SpriteShift * 0.5f; //half of the sprite shift

			if (BacksT[ActiveBackground].position.x < LeftBound) {
				// reposition of the left plan
				tmpV3 = BacksT[ActiveBackground].localPosition;
				// Example: with three tiles 10 wide, the tile at local x 0 jumps to 30, behind the
				// rightmost, and the next tile becomes the leftmost.
				tmpV3.x += SpriteShift * BacksT.Length;
				BacksT[ActiveBackground].localPosition = tmpV3;
				BacksSR[ActiveBackground].sprite = Sprites[ActiveSprite];
				//Go to next object
				ActiveBackground = (ActiveBackground + 1) % BacksT.Length;
			}

			float rand = UnityEngine.Random.value;
			if(rand < backChangeInteval){
				SpriteChange();
			}
		}
	}

	//switching beetwen sprites
	private void SpriteChange () {
		// The new index is applied only when a tile is next recycled.
		ActiveSprite = UnityEngine.Random.Range(0, Sprites.Length);
	}

}
