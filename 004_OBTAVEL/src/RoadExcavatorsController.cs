/*
 * When an object tagged "Ground" collides with this one, plays the "Zemlya" sound and spawns a
 * smoke particle and a heap below that object. It then destroys that object and raises the static
 * HeapInRoad event with the heap's transform.
 */
using UnityEngine;

public class RoadExcavatorsController : MonoBehaviour
{

    public GameObject heapPrefab;
    public GameObject particleGroundSmokePrefab;

    GameObject particle; 
    GameObject currentHeap;

    Vector3 particleAndHeapPosition;



    public static event Excavators.CallbackParam HeapInRoad;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Ground"))
        {
            OBTAVEL.AudioController.PlaySound("Zemlya", OBTAVEL.StreamGroup.FX, 1.0f, false);

            // Example: an object at (3, 2) gives (3, 0.6, 0); z is always 0.
            particleAndHeapPosition = new Vector3(collision.gameObject.transform.position.x, collision.gameObject.transform.position.y - 1.4f, 0);

            particle = Instantiate(particleGroundSmokePrefab);
            particle.transform.position = particleAndHeapPosition;
            GenerateHeap(particleAndHeapPosition);

            Destroy(collision.gameObject);
        }
    }

    private void GenerateHeap(Vector3 positionGenerate){

        currentHeap = Instantiate(heapPrefab);
        currentHeap.transform.position = positionGenerate;

        // With no subscriber the heap is still created, only the event is skipped.
        if (HeapInRoad != null)
        {
            HeapInRoad(currentHeap.transform);
        }
    }

}
