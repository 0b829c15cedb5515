/*
 * Holds a kit's id and the five car-part sprites (trunk, hood, roof, door, bottom), set in the
 * Inspector and exposed read-only so other code can pick a part's sprite by kit.
 */
using UnityEngine;

public class KitDetails : MonoBehaviour
{
    [SerializeField] private string kitId;
    [SerializeField] private Sprite trunk;
    [SerializeField] private Sprite hood;
    [SerializeField] private Sprite roof;
    [SerializeField] private Sprite door;
    [SerializeField] private Sprite bottom;

    public string KitId
    {
        get { return kitId; }
    }
    
    public Sprite Trunk
    {
        get { return trunk; }
    }  
    public Sprite Hood
    {
        get { return hood; }
    }
    public Sprite Roof
    {
        get { return roof; }
    }
    public Sprite Door
    {
        get { return door; }
    }
    public Sprite Bottom
    {
        get { return bottom; }
    }

}
