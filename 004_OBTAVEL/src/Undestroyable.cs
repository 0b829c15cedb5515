/*
 * Keeps this GameObject alive across scene loads, starting in Awake.
 */
using UnityEngine;

public class Undestroyable : MonoBehaviour {

	void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
