/*
 * Uses the same scene-wide panel pattern as a seconds counter plus an animated score, but here the
 * score is the coin count passed to Scoring and the age is fixed at 2. Call Scoring before the 0.2
 * s scale-in started by ScoringLevel ends, because the count-up reads score as it runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;
using System.Collections;

public class LevelStatisticsPanelSpec : MonoBehaviour
{
    public GameObject panel;

    public Animator animFoot;
    public GameObject particle;
    public Image levelImage;
    public GameObject blocker;
    public Text textScore;

    [Space(20)]
    [Range(0, 5)]
    public int middleTimeFor5Age;

    [Range(0, 5)]
    public int minTimeFor5Age;

    [Space(20)]
    [Range(0, 5)]
    public int middleTimeFor2Age;

    [Range(0, 5)]
    public int minTimeFor2Age;

    public Ease easing = Ease.InCubic;

    private static LevelStatisticsPanelSpec instance = null;
    private bool timerWork = true;
    private float timer;
    private int score;
    private int age;

    public static LevelStatisticsPanelSpec Instance
    {
        get
        {
            return instance;
        }

        set
        {

        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            GetAge();
        }
        else
        {
            // Removes only this duplicate component and leaves its GameObject in place.
            DestroyImmediate(this);
        }
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    IEnumerator GoTimer()
    {
        while (timerWork)
        {
            // Counts whole seconds, starting at 1 as soon as StartTimer runs.
            timer++;
            yield return new WaitForSeconds(1);
        }
    }

    private void StopTimer()
    {
        timerWork = false;
        StopAllCoroutines();
    }

    private void GetAge()
    {
        age = 2;
    }

    public void Scoring(int moneyCount)
    {
        // The count-up shows this value as it is; a value of 0 still shows and plays one step.
        score = moneyCount;        
    }

    IEnumerator SetScoreOnTable()
    {
        // The text is set before each 0.1 s wait, so 0 shows at once; a score of 20 takes 21
        // steps, about 2.1 s.
        for (int i = 0; i <= score; i++)
        {

            textScore.text = i.ToString();

            AudioController.PlaySound("Monet", StreamGroup.FX, 1);

            yield return new WaitForSeconds(0.1f);
        }

        particle.SetActive(false);
        animFoot.enabled = false;
    }

    private void ShowPanel(bool show)
    {
        print("Showed !!!!!!");
        panel.SetActive(true);
        panel.transform.DOScale(show ? 1 : 0, 0.2f)
            .SetEase(easing)
            .OnComplete(() => 
            {
                if (show)
                {
                    blocker.SetActive(true);
                    StartCoroutine(SetScoreOnTable());
                }
                else
                    blocker.SetActive(false);
            });
    }

    public void StartTimer()
    {
        StartCoroutine(GoTimer());
    }

    public void ScoringLevel()
    {
        // The count-up starts only when the 0.2 s scale-in completes, so the StopAllCoroutines
        // inside StopTimer does not cut it off.
        StopTimer();
        ShowPanel(true);
    }
}
