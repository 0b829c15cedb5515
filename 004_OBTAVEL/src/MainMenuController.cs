/*
 * Runs the main menu. It clears leftover tweens, starts the background music, spawns a garbage
 * truck at startPos at once and then every 5 s, and sends both play buttons to the next scene.
 */
using DG.Tweening;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public GameObject garbageTruckPrefab;

    public GameObject startPos;

    public Button PlayButton5;
    public Button PlayButton2;

    private GameObject currentCar;

    private string BackMusic = "Background";

    void GoToNextScene()
    {
        GameController.Instance.GoToNextScene();
    }

    void Start()
    {
        DOTween.KillAll(false);

        AudioControllerBase.PlayMusic(BackMusic, 1, true);

        InvokeRepeating("GenerateCar", 0, 5);

        PlayButton2.onClick.AddListener(GoToNextScene);
        PlayButton5.onClick.AddListener(GoToNextScene);
    }

    void Update()
    {

    }

    private void GenerateCar()
    {
        // Each truck is parented to startPos and placed at its origin; currentCar keeps only the
        // latest truck.
        currentCar = Instantiate(garbageTruckPrefab, startPos.transform);
        currentCar.transform.localPosition = Vector3.zero;
    }
}
