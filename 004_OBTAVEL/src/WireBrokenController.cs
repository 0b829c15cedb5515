/*
 * Handles one broken wire piece of one colour. A tap on it lights it and disables its collider. It
 * then reports the colour through TapOnWipe to ColoredWipesManager. The verdict returns as a
 * static event heard by every piece. A match hides each piece of that colour, and a mismatch
 * unlights every piece and makes it tappable again.
 */
using UnityEngine;
using Workshop;

public class WireBrokenController : MonoBehaviour
{
    public string colour;

    public static event Callback TapOnWipe;

    private Animator animation;
    private SpriteRenderer sprite;
    private Collider2D coll;

    void Start()
    {
        animation = gameObject.GetComponent<Animator>();
        sprite = gameObject.GetComponent<SpriteRenderer>();
        coll = gameObject.GetComponent<Collider2D>();
    }
    void Update()
    {
       
    }
    private void OnEnable()
    {
        ColoredWipesManager.ColorsMatched += On_ColorsMatched;
        ColoredWipesManager.ColorsNotMatched += On_ColorsNotMatched;
        EasyTouch.On_SimpleTap += On_On_SimpleTap;
    }                                              
    private void OnDisable()
    {
        ColoredWipesManager.ColorsMatched -= On_ColorsMatched;
        ColoredWipesManager.ColorsNotMatched -= On_ColorsNotMatched;
        EasyTouch.On_SimpleTap -= On_On_SimpleTap;
    }

    private void On_ColorsMatched(string color)
    {
        // Every piece with that exact colour string hides, so both ends of a pair disappear
        // together.
        if (color == colour)
            gameObject.SetActive(false);
    }

    private void On_ColorsNotMatched()
    {
        // Every piece runs this, so the two pieces just tapped become tappable again.
        coll.enabled = true;
        animation.ResetTrigger("light");
        animation.SetTrigger("noLight");
    }

    private void On_On_SimpleTap(Gesture gesture)
    {
        GameObject returnObject = CheckPoint();
        if (returnObject == gameObject)
        {
            animation.ResetTrigger("noLight");
            animation.SetTrigger("light");
            // With the collider off, a second tap on the same piece misses it, so a piece cannot
            // pair with itself.
            coll.enabled = false;
            TapOnWipe?.Invoke(colour);
        }
    }

    private GameObject CheckPoint()
    {
        Vector3 inputPosition = Input.mousePosition;
        Vector2 mouseWorldPosition = Camera.main.ScreenToWorldPoint(inputPosition);
        // Same hit test as the duck: Default layer only, and the first collider found wins.
        Collider2D[] col = Physics2D.OverlapPointAll(mouseWorldPosition, 1);
        GameObject returnObject = null;
        if (col.Length > 0)
            returnObject = col[0].gameObject;

        return returnObject;
    }
    public string GetColour()
    {
        return colour;
    }
}
