/*
 * When ColoredWipesManager announces a match of this wire's colour, shows the repaired wire and
 * spawns a particle effect. The effect appears a tenth of a second later as a child at the wire's
 * centre.
 */
using UnityEngine;
using DG.Tweening;
using Workshop;

public class WireWholeController : MonoBehaviour
{
    public string colour;
    public GameObject particlePrefab;
    private SpriteRenderer sprite;
    private GameObject particle;

    void Start()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
    }

    private void OnEnable()
    {
        ColoredWipesManager.ColorsMatched += On_ColorsMatched;
    }
    private void OnDisable()
    {
        ColoredWipesManager.ColorsMatched -= On_ColorsMatched;
    }

    private void On_ColorsMatched(string color)
    {
        if(color == colour)
        {
            sprite.enabled = true;
            DOVirtual.DelayedCall(0.1f, delegate {
                // Each match of this colour spawns a new particle, and the field keeps only the
                // latest one.
                particle = Instantiate(particlePrefab, gameObject.transform);
                particle.transform.localPosition = Vector3.zero;
            });
        }
    }
}
