/*
 * Keeps a pool of cloud sprites drifting left across the view of ActionCamera. Each cloud that
 * passes the left edge is moved to a random spot past the right edge and gets a new speed, alpha
 * and scale. Awake builds the pool, and Init must run before Process because Init computes the
 * screen half-width and places and tints the clouds. Outside code calls Process to recycle clouds
 * and start the sun-dimming loop, MoveBackground to scroll the layer, and SetCloudsParams to
 * retint. FixedUpdate keeps the layer's y on the action camera, and an index of -1 means every
 * cloud in RepositionCloud and SetCloudSpeed.
 */
using UnityEngine;

using OBTAVEL.Audio;

using DG.Tweening;

public class CloudsControler : MonoBehaviour
{
    public Camera Cam;
    public Transform ActionCamera;

    public Light GeneralLight;

    public Transform ParentObj;

    public GameObject[] CloudPrefabs;

    public int CloudsCount;

    /// <summary>
    /// Parallel arrays sized CloudsCount in Awake; entry i in each refers to the same cloud object.
    /// </summary>
    Rigidbody2D[] Clouds_RigidB;

    Transform[] Clouds_Transform;

    SpriteRenderer[] Clouds_Renderer;

    float LeftBound;

    float ScreenHalfWidth;

    float SunIntensity, SavedSunIntensity;



    /// <summary>
    /// Alpha range for each cloud, drawn anew every time a cloud is tinted.
    /// </summary>
    [SerializeField] float min_a = 0.7f;

    [SerializeField] float max_a = 0.9f;

    public float Paralax = 2;

    public Vector2 Offset;

    public float y_max_shift;


    public float min_velocity = 0.1f;

    public float max_velocity = 1f;

    public float min_y = 2.5f;

    public float max_y = 7f;

    public float left_margin = 5;

    public float right_margin = 5;

    public float offset_range = 10f;

    /// <summary>
    /// When true, Process starts the light-dimming sequence in CloudsShadow.
    /// </summary>
    bool Shadow;

    /// <summary>
    /// Set while a dimming sequence runs, so Process does not start a second one.
    /// </summary>
    bool InTween;

    /// <summary>
    /// Used as a range: x is the smallest and y the largest uniform scale.
    /// </summary>
    Vector2 CloudsScale;

    Vector3 tmpV3;
    Color CloudsColor;

    Color tmpCol;

    Sequence SunSeq;



    /// <summary>
    /// With defaultPos true the copy goes to pos, which is the origin by default; with false it
    /// goes to the prefab's own position. Either way z comes from this controller, and the copy is
    /// parented under ParentObj.
    /// </summary>
    GameObject CreateGameObject(GameObject prefab, bool defaultPos = true, Vector3 pos = new Vector3())
    {
        if (!defaultPos) pos = prefab.transform.position;

        GameObject newGameObject;



        pos.z = transform.position.z;

        newGameObject = Instantiate(prefab, pos, Quaternion.identity);

        newGameObject.transform.parent = ParentObj;




        return newGameObject;
    }




    void Awake()
    {
        this.Clouds_Transform = new Transform[CloudsCount];

        this.Clouds_RigidB = new Rigidbody2D[CloudsCount];



        this.Clouds_Renderer = new SpriteRenderer[CloudsCount];





        for (int i = 0; i < CloudsCount; i++)
        {
            // Int Random.Range excludes its upper bound, so any prefab index from 0 to Length-1
            // can be picked. Each prefab needs a Rigidbody2D and a SpriteRenderer for the lookups
            // below.
            this.Clouds_Transform[i] = this.CreateGameObject(CloudPrefabs[UnityEngine.Random.Range(0, CloudPrefabs.Length)]).transform;




            this.Clouds_RigidB[i] = this.Clouds_Transform[i].GetComponent<Rigidbody2D>();

            this.Clouds_Renderer[i] = this.Clouds_Transform[i].GetComponent<SpriteRenderer>();

        }
    }


    public void Init()
    {
        this.tmpV3 = this.transform.position;




        this.tmpV3.x = this.tmpV3.y = 0;

        this.transform.position = this.tmpV3;



        // Full width is orthographicSize*2*aspect, then halved; e.g. size 5 and aspect 16/9 give
        // about 8.89 units.
        this.ScreenHalfWidth = Cam.orthographicSize * 2f * Cam.aspect * 0.5f;



        this.RepositionCloud(-1);

        this.SetCloudSpeed(-1);





        // White with scale range 1 to 1 gives every cloud scale 1 and a random alpha, with shadow
        // on.
        this.SetCloudsParams(Color.white, Vector2.one, true, 0);




        // The light's starting intensity is the base that CloudsShadow dims from and returns to.
        if (GeneralLight != null) this.SunIntensity = GeneralLight.intensity;
    }


    public void SetCloudsParams(Color col, Vector2 scale, bool shadow, float transitionTime = 0)
    {
        // Nothing, scale and shadow included, is applied when the colour equals the stored one.
        if (CloudsColor == col) return;

        this.CloudsColor = col;

        this.CloudsScale = scale;

        this.Shadow = shadow;

        this.tmpCol = this.CloudsColor;





        for (int i = 0; i < Clouds_Renderer.Length; i++)
        {
            this.ColorClouds(i, transitionTime);

            this.ScaleClouds(i, transitionTime);
        }
    }

    void SetPosY()
    {
        this.tmpV3 = this.transform.position;



        // Only y is taken; x and z keep the values set by MoveBackground and Init.
        this.tmpV3.y = this.ActionCamera.position.y;



        this.transform.position = this.tmpV3;
    }

    void FixedUpdate()
    {






        this.SetPosY();
    }

    public void Process()
    {
        // Example: camera x 0, half-width 8.89 and left_margin 5 give a bound of -13.89; a cloud
        // left of that is moved ahead.
        this.LeftBound = ActionCamera.position.x - this.ScreenHalfWidth - left_margin;




        for (int i = 0; i < Clouds_RigidB.Length; i++)
        {
            if (this.Clouds_Transform[i].position.x < this.LeftBound)
            {
                this.RepositionCloud(i);

                this.SetCloudSpeed(i);




                this.ColorClouds(i);

                this.ScaleClouds(i);
            }
        }




        // CloudsShadow returns at once while a sequence runs, so repeated calls start no second
        // sequence.
        if (this.Shadow) this.CloudsShadow();
    }

    public void MoveBackground(Vector2 shift, Vector2 CamPos, float max_paralax)
    {
        this.tmpV3 = this.transform.position;




        // Only a positive horizontal shift moves the layer.
        if (shift.x > 0)
        {
            this.tmpV3.x -= shift.x * Paralax;
        }




        // Example: Paralax 2, max_paralax 4, shift.y 0 and y_max_shift 3 give CamPos.y + Offset.y
        // + 1.5. A shift.y of 1, or Paralax equal to max_paralax, removes the extra term.
        this.tmpV3.y = CamPos.y + Offset.y + (1 - Paralax / max_paralax) * (1 - shift.y) * y_max_shift;



        this.transform.position = this.tmpV3;
    }

    void CloudsShadow()
    {
        if (InTween) return;



        // The flag is set before the light check, so with no GeneralLight it stays set and later
        // calls return at once.
        InTween = true;

        if (this.GeneralLight != null)
        {
            SunSeq = DOTween.Sequence();


            // Waits 3 to 9 s, then dims to 85 to 90% of the base intensity over 4 to 6 s. It then
            // waits 2 to 4 s, brightens to 95 to 100% over 4 to 6 s, and clears InTween so the
            // next Process call starts a new cycle.
            SunSeq.AppendInterval(Random.Range(3f, 9f)).Append(GeneralLight.DOIntensity(Random.Range(SunIntensity * 0.85f, SunIntensity * 0.9f), Random.Range(4f, 6f)).SetEase(Ease.InOutQuad)).
                                    AppendInterval(Random.Range(2f, 4f)).Append(GeneralLight.DOIntensity(Random.Range(SunIntensity * 0.95f, SunIntensity), Random.Range(4f, 6f)).SetEase(Ease.InOutQuad)).OnComplete(() =>
                                      {
                                          InTween = false;
                                      });
        }
    }

    void ScaleClouds(int index, float transitionTime = 0)
    {
        if (transitionTime > 0)
        {
            // Tweened over transitionTime seconds; with zero the scale is set at once.
            this.Clouds_Transform[index].DOScale(Vector3.one * Random.Range(CloudsScale.x, CloudsScale.y), transitionTime);
        }

        else this.Clouds_Transform[index].localScale = Vector3.one * Random.Range(CloudsScale.x, CloudsScale.y);
    }

    void RepositionCloud(int index)
    {
        // The initial scatter spans from left_margin inside the left screen edge to right_margin
        // plus offset_range past the right one.
        float leftBound = ActionCamera.position.x - this.ScreenHalfWidth + left_margin;
        float rightBound = ActionCamera.position.x + this.ScreenHalfWidth + right_margin;




        if (index < 0)
        {
            foreach (Transform c in Clouds_Transform)
            {
                this.tmpV3 = c.position;





                this.tmpV3.x = Random.Range(leftBound, rightBound + offset_range);

                // Height is between min_y and max_y above the action camera.
                this.tmpV3.y = ActionCamera.position.y + Random.Range(min_y, max_y);




                c.position = this.tmpV3;
            }
        }
        else
        {
            this.tmpV3 = Clouds_Transform[index].position;





            // A recycled cloud lands between rightBound and rightBound + offset_range, so it
            // enters from off screen.
            this.tmpV3.x = rightBound + Random.Range(0f, offset_range);

            this.tmpV3.y = ActionCamera.position.y + Random.Range(min_y, max_y);



            Clouds_Transform[index].position = this.tmpV3;
        }
    }

    void SetCloudSpeed(int index)
    {
        if (index < 0)
        {
            foreach (Rigidbody2D r in Clouds_RigidB)
            {
                // Vector3.left converts to Vector2 here, so each cloud moves left at a speed
                // between min_velocity and max_velocity.
                r.velocity = Vector3.left * Random.Range(min_velocity, max_velocity);
            }
        }
        else
            Clouds_RigidB[index].velocity = Vector3.left * Random.Range(min_velocity, max_velocity);
    }

    public void ColorClouds(int index, float transitionTime = 0)
    {
        this.tmpCol = CloudsColor;



        // Only alpha varies per cloud; RGB comes from CloudsColor.
        this.tmpCol.a = Random.Range(min_a, max_a);




        if (transitionTime > 0)
        {
            this.Clouds_Renderer[index].DOColor(tmpCol, transitionTime);


        }
        else this.Clouds_Renderer[index].color = tmpCol;
    }




}
