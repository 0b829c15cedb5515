using UnityEngine;

/// <summary>
/// Hitting a hole runs this empty Splash override, so nothing splashes.
/// </summary>
public class Hole : AObsticle {
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void Splash(){
  
    }
}
