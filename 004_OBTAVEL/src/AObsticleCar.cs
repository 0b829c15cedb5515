/*
 * Base for car obstacles: subclasses override MoveForvard, while the base switches the particle
 * object on or off, destroys its own GameObject and returns posMartinDestination as a destination.
 * Start and Update are empty.
 */
using UnityEngine;


public class AObsticleCar : MonoBehaviour
{
    public GameObject particle;
    protected MeshRenderer mesh;
    protected GameObject spineObj;
    protected GameObject player;
    protected Animator animation;
    public Transform posMartinDestination;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public virtual void MoveForvard()
    {
        
    }

    public void ParticleOn()
    {
        particle.SetActive(true);
    }

    public void ParticleOff()
    {
        particle.SetActive(false);
    }

    protected void Destroy()
    {
        DestroyObject(gameObject);
    }

    public Transform GetPos()
    {
        return posMartinDestination;
    }
}
