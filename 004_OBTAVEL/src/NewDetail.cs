/*
 * Shows the replacement part that the player brings to the engine. ChooseNewDetail picks one of
 * six sprites by key and records that key as CurrentDetailName, which the manager compares with
 * each DetailController's DetailName. The part then either moves to a target through MoveInPos or
 * follows the finger while the TransformPosition coroutine started by StartDrag runs, until
 * StopDrag stops it.
 */
using OBTAVEL;
using UnityEngine;

public class NewDetail : SpriteTouchHandler
{
    [SerializeField]
    private Sprite motor;
    [SerializeField]
    private Sprite water_1;
    [SerializeField]
    private Sprite water_2;
    [SerializeField]
    private Sprite filter_1;
    [SerializeField]
    private Sprite filter_2;
    [SerializeField]
    private Sprite battery;

    private SpriteRenderer ren;

    /// <summary>
    /// Stays unset until ChooseNewDetail matches a key. An unknown key leaves both this name and
    /// the sprite unchanged.
    /// </summary>
    private string currentDetailName;

    public string CurrentDetailName
    {
        get
        {
            return currentDetailName;
        }
    }

    private void Start()
    {
        ren = GetComponent<SpriteRenderer>();
        TransformPosition = followFinger();
    }

    public void ChooseNewDetail (string name)
    {
        // The renderer is fetched lazily because the manager calls this right after activating the
        // object, possibly before Start.
        if(ren == null)
        {
            ren = GetComponent<SpriteRenderer>();
        }

        switch (name)
        {
            case "motor":
                currentDetailName = "motor";
                ren.sprite = motor;
                break;
            case "filter1":
                currentDetailName = "filter1";
                ren.sprite = filter_1;
                break;
            case "filter2":
                currentDetailName = "filter2";
                ren.sprite = filter_2;
                break;
            case "water1":
                currentDetailName = "water1";
                ren.sprite = water_1;
                break;
            case "water2":
                currentDetailName = "water2";
                ren.sprite = water_2;
                break;
            case "battery":
                currentDetailName = "battery";
                ren.sprite = battery;
                break;
        }
    }

    public void MoveInPos(Vector3 pos)
    {
        MoveTo(pos);
    }

    public void StartDrag()
    {
        // Creates the follow coroutine if Start has not made it yet.
        if (TransformPosition == null)
        {
            TransformPosition = followFinger();
        }
        StartCoroutine(TransformPosition);
    }

    public void StopDrag ()
    {
        // Stops the same enumerator instance that StartDrag started.
        StopCoroutine(TransformPosition);
    }
}
