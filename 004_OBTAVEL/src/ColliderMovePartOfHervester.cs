/*
 * Makes branch objects that touch this trigger fall fast, and plays the branch sound unless it is
 * already playing.
 */
using UnityEngine;

public class ColliderMovePartOfHervester : MonoBehaviour {
   private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Branch"))
        {
            if(!OBTAVEL.Audio.AudioControllerBase.IsSoundPlaying("oblamivaet vetki"))
            {
                OBTAVEL.AudioController.PlaySound("oblamivaet vetki", OBTAVEL.StreamGroup.FX, 1.0f, false);
            }
            // Gravity scale 8 pulls the branch down quickly.
            collision.gameObject.GetComponent<Rigidbody2D>().gravityScale = 8;
        }
    }

}
