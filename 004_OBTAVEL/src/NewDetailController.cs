/*
 * A detail sprite that follows the finger while dragged, using the followFinger coroutine and the
 * touch handling it inherits. StartDrag and StopDrag run and halt that single coroutine. TurnBack
 * clears the sprite and returns the object to its recorded start.
 */
using UnityEngine;

public class NewDetailController : SpriteTouchHandler
{
    private SpriteRenderer ren;
    
    private DetailType type;
    
    private Vector3 startPosition;
    
    public DetailType Type
    {
        get { return type; }
        set { type = value; }
    }

    public SpriteRenderer Ren
    {
        get { return ren; }
    }


    private void OnEnable()
    {
        base.OnEnable();
    }

    private void OnDisable()
    {      
        base.OnDisable();

    }

    private void Start()
    {     
        ren = GetComponent<SpriteRenderer>();

        // The coroutine is created here, so StartDrag and StopDrag depend on Start having run
        // first.
        TransformPosition = followFinger();
        startPosition = transform.position;
    }

    public void StartDrag()
    {
        StartCoroutine(TransformPosition);
    }

    public void StopDrag()
    {   
        StopCoroutine(TransformPosition);

    }
    
    public void TurnBack()        
    {
        ren.sprite = null;
        transform.position =  startPosition;
        
    }

}
