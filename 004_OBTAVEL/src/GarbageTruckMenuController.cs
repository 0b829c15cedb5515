/*
 * Moves the truck at constant speed to the object tagged PointTrunkDestin over five seconds, then
 * destroys it; the target is looked up once in Start.
 */
using DG.Tweening;
using UnityEngine;

public class GarbageTruckMenuController : MonoBehaviour
{
    private Transform endPos;

    // Start is called before the first frame update
    private void Start()
    {
        endPos = GameObject.FindGameObjectWithTag("PointTrunkDestin").transform;
        Move();
    }

    public void Move()
    {
        transform.DOMove(endPos.position, 5).SetEase(Ease.Linear).OnComplete(() => {Destroy(gameObject);});
    }

    private void Destroy()
    {
        Destroy(this.gameObject);
    }
}
