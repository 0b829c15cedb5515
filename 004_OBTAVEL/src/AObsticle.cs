/*
 * Obstacle that destroys its own GameObject once no camera renders it, and can spawn a splash
 * particle at its position.
 */
using UnityEngine;

public class AObsticle : MonoBehaviour, IObstacle
{
    public GameObject splashParticle;
    
    private GameObject splash;

    private void OnBecameInvisible() {
        Destroy(gameObject);
    }

    public virtual void Splash()
    {
        GameObject spl = Instantiate(splashParticle);
        spl.transform.position = transform.position;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
