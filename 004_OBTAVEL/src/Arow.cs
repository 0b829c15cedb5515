using UnityEngine;

/// <summary>
/// All collision behaviour is inherited from AObsticle.
/// </summary>
public class Arow : AObsticle {
    // Start is called before the first frame update

    void Start()
    {
        // Rotated 90 degrees about z once, when the object starts.
        transform.rotation = Quaternion.Euler(new Vector3(0,0,90));       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
