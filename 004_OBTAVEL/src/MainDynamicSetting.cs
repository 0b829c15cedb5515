/*
 * Persistent singleton carrying a chosen row and eight button flags across scenes, each flag added
 * as zero in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainDynamicSetting : MonoBehaviour {

    public static MainDynamicSetting Inst;

    public int chooseRow;

    public List<int> openButtons = new List<int>();
	// Use this for initialization
	void Awake () 
    {
		// The first instance becomes Inst and survives loads; later ones remove this component.
		if(Inst == null)
        {
            Inst = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(this);
        }
	}
	
    void Start()
    {
        for (int i = 0; i < 8; i++)
        {
            openButtons.Add(0);
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
