/*
 * Marks a numbered spot a dog can be sent to. Its sprite fades to a faint hint or out, and fading
 * out also disables its collider.
 */
using UnityEngine;
using DG.Tweening;

public class DogsPoses : MonoBehaviour {
    [SerializeField]
    private int index;
    private SpriteRenderer sprite;
    private Collider2D coll;
    void Start()
    {
        coll = gameObject.GetComponent<Collider2D>();
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateSprite()
    {
        sprite.DOFade(0.3f, 2);
    }

    public void DeactivateSprite()
    {
        sprite.DOFade(0f, 1);
        coll.enabled = false;
    }

    public int GetIndex()
    {
        return index;
    }
}
