/*
 * Plays the fan's "rotate" trigger each time a 2D collider leaves its trigger area.
 */
using UnityEngine;

public class VentilatorController : MonoBehaviour
{
    private Animator anim;
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
    }
    void Update()
    {
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        anim.SetTrigger("rotate");
    }
}
