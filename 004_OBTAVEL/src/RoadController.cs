/*
 * Takes any collider tagged Branch that enters its trigger, makes it solid, draws it at sorting
 * order 8 and parents it to this road object.
 */
using UnityEngine;

public class RoadController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Branch"))
        {
            collision.gameObject.GetComponent<Collider2D>().isTrigger = false;
            collision.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 8;
            collision.gameObject.transform.SetParent(this.gameObject.transform);
        }
    }
}
