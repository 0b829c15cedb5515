/*
 * Drives a horizontal garage carousel. Every frame it finds the car whose world x is nearest a
 * centre marker and records it as currentCar. It hides the arrow at either end, and while no drag
 * is in progress it eases the panel to centre that car. Arrow taps target the nearest car's
 * neighbour and set goToPos, which adds a faster ease toward that car until a drag starts or ends.
 * Start chains three intro voice lines through DOTween delayed calls with ids 2 and 3, which a car
 * tap kills.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Garage{
public class ScrollingGarage : MonoBehaviour
{
        /// <summary>
        /// Awake keeps the first instance; any later one destroys its own GameObject immediately.
        /// </summary>
        private static ScrollingGarage instance;
        public static ScrollingGarage Instance{
        get{
            return instance;
        } 
    }

    public RectTransform panel; // ссылка на область прокрутки
    public RectTransform center;  // ссылка на центр контенера прокрутки

    public GameObject[] cars; // массив объектов в прокручиваемой области

    public GameObject btnRight;// выключаем правую кнопку если когда открывается объект в конце массива объектов
    public GameObject btnLeft;// выключаем левую кнопку если когда открывается первый объект

    [HideInInspector]
    public GameObject currentCar;
    RectTransform newPos;

    // расстояние каждого объекта вычисляется по отдельности, поэтому это массив 
    private float[] distance;

    // проверяем нажатие на область прокрутки
    private bool drugging = false;

    //проверяем расстояние между объектами
    private int objDistance;

    // сюда записывается индекс объекта, который находится ближе всех к контейнеру
    private int minObjNum;

    private int indexCar;

    private bool goToPos = false;
    
    private Tween waitTween;

    void OnEnable()
    {
        PanelGarage.tapOnCar += StopTween;
    }

    void OnDisable()
    {
        PanelGarage.tapOnCar -= StopTween;
        if(waitTween != null && waitTween.IsActive() && waitTween.IsPlaying()) waitTween.Kill();
    }

    public static event Callback startScroll;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {

        waitTween = DOVirtual.DelayedCall(1f, delegate (){
        });

        // Phrase returns the clip length, or 0 if the clip is missing or already playing, so each
        // line waits for the previous one. Example: a 3 s p-116 schedules p-117 at 3 s, then p-118
        // after p-117's length. The false argument keeps the delays on scaled time.
        float delay = Phrase("p-116");

		waitTween = DOVirtual.DelayedCall(delay, delegate (){

			float delay1 = Phrase ("p-117");

            waitTween = DOVirtual.DelayedCall(delay1, delegate (){
			    Phrase ("p-118");
            }, false).SetId(3);
			
		}, false).SetId(2);

        int objCount = cars.Length;

        distance = new float[objCount];

        // расстояние между объектами
        objDistance = (int)Mathf.Abs(cars[1].GetComponent<RectTransform>().anchoredPosition.x - cars[0].GetComponent<RectTransform>().anchoredPosition.x);
    }

    void Update()
    {

        // находим ближайший объект к центру
        for (int i = 0; i < cars.Length; i++)
        {
            distance[i] = Mathf.Abs(center.transform.position.x - cars[i].transform.position.x);
        }

        // On a tie the later index wins, because the loop keeps overwriting.
        float minDist = Mathf.Min(distance);

        for (int i = 0; i < cars.Length; i++)
        {
            if (minDist == distance[i])
            {
                minObjNum = i;
                currentCar = cars[i];
            }
        }
        // At either end only one arrow is turned off; both are switched back on only when a middle
        // car is nearest.
        if (minObjNum==0 && btnLeft.activeInHierarchy==true)
        {
            btnLeft.SetActive(false);
        }
        else if (minObjNum == cars.Length-1 && btnRight.activeInHierarchy == true)
        {
            btnRight.SetActive(false);
        }
        else if (minObjNum > 0 && minObjNum < cars.Length - 1)
        {
            btnLeft.SetActive(true);
            btnRight.SetActive(true);
        }   

        if (!drugging)
        {
            // The slow ease toward the nearest car and the fast ease toward the arrow target can
            // run in the same frame. The fast one dominates until the target becomes the nearest
            // car.
            LerpToObj(minObjNum * -objDistance);
        }

        if (goToPos)
        {
            LerpToPos(indexCar * -objDistance);
        }
    }


    public float Phrase (string phrase){

		AudioClip audioClip = OBTAVEL.LocalizationManager.GetSound(phrase);

		if (audioClip != null)
		{
			if (OBTAVEL.Audio.AudioControllerBase.IsSoundPlaying(phrase))
			{
			}
			else
			{
				float clipLength = audioClip.length;

				OBTAVEL.AudioController.PlaySound(phrase,
					OBTAVEL.StreamGroup.VOICE);

				return clipLength;
			};
		};

		return 0;
	}

    void LerpToObj(int position)
    {
        // Mathf.Lerp clamps t to 1. At 60 fps t is about 0.033, so each frame covers a thirtieth
        // of the remaining gap; a frame of 0.5 s or more snaps.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 2f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    void LerpToPos(int position)
    {
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    // начало движения
    public void StartDrag()
    {
        if(startScroll != null){
            startScroll();
        };
		// Clearing goToPos keeps an arrow-started move from fighting the drag.
		goToPos = false;
        drugging = true;
    }

    // конец движения
    public void EndDrag()
    {
		goToPos = false;
        drugging = false;
    }

    public void ToLeftScrollTap()
    {
        if(startScroll != null){
            startScroll();
        };

        for (int i = 0; i < cars.Length; i++)
        {
            distance[i] = Mathf.Abs(center.transform.position.x - cars[i].transform.position.x);
        }

        float minDist = Mathf.Min(distance);

        for (int i = 0; i < cars.Length; i++)
        {
            if (minDist == distance[i])
            {
                minObjNum = i;

            }
        }

        // On the first car a left tap keeps target 0, which just re-centres it.
        if(minObjNum > 0){
            indexCar = minObjNum-1;
            goToPos = true;
        }else{
            indexCar = 0;
            goToPos = true;
        };
    }

    public void ToRightScrollTap()
    {
        if (startScroll != null)
        {
            startScroll();
        };

        for (int i = 0; i < cars.Length; i++)
        {
            distance[i] = Mathf.Abs(center.transform.position.x - cars[i].transform.position.x);
        }

        float minDist = Mathf.Min(distance);

        for (int i = 0; i < cars.Length; i++)
        {
            if (minDist == distance[i])
            {
                minObjNum = i;

            }
        }
        if (minObjNum < cars.Length-1)
        {
            indexCar = minObjNum + 1;
            goToPos = true;
        }
        else{
            indexCar = cars.Length - 1;
            goToPos = true;
        }
    }




    private void StopTween(){
        // Kills the intro lines' tweens (ids 2 and 3) when a car is tapped, so they do not talk over the car.
        DOTween.Kill(2, false);
        DOTween.Kill(3, false);
    }
}
}
