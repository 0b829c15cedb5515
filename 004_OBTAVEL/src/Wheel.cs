using UnityEngine;

/// <summary>
/// Marker type; all behaviour is inherited from AObsticle.
/// </summary>
public class Wheel : AObsticle {
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
