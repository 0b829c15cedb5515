/*
 * Every physics step resets this object's world rotation to 90 degrees about Z.
 */
using UnityEngine;

public class CurrentPartEqualizer : MonoBehaviour {

	void Start ()
    {
		
	}

    private void FixedUpdate()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, 90f);
    }
}
