/*
 * Collects all 2D colliders on its GameObject into a list at Awake, and the last instance to
 * awaken becomes Inst.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC_PolygCollsButt_2 : MonoBehaviour
{
    public List<Collider2D> massPolygColls;

    public static SC_PolygCollsButt_2 Inst;

    void Awake()
    {
        Inst = this;

        // Appends after any entries already set in the Inspector rather than replacing them.
        for (int i = 0; i < gameObject.GetComponents<Collider2D>().Length; i++)
        {
            massPolygColls.Add(gameObject.GetComponents<Collider2D>()[i]);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {

    }
}
