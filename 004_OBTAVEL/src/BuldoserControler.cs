/*
 * Slides the bulldozer along x only, to the x of PointTrunkDestin, over a fixed 10 s. It destroys
 * Obstacle-tagged objects it hits and turns on its particle effect. On arrival it hides the
 * particle, raises the static MoveFinished event, then destroys itself.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class BuldoserControler : MonoBehaviour
{
    public GameObject particle;

    private Transform posDestination;
	
	public static event Excavators.Callback MoveFinished;

    void Start()
    {
        posDestination = GameObject.FindGameObjectWithTag("PointTrunkDestin").transform;
        Move();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Obstacle"))
        {
            AudioController.PlaySound("Zemlya2", StreamGroup.FX, 1,  true);
            Destroy(collision.gameObject);
            particle.SetActive(true);
        }
    }

    public void Move()
    {
        transform.DOMoveX(posDestination.position.x, 10)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                particle.SetActive(false);
                if (MoveFinished != null)
                  MoveFinished();
                Destroy(gameObject);
            });
    }
}
