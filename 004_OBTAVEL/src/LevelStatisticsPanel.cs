/*
 * Shows the end-of-level score panel through one scene-wide instance. A coroutine counts whole
 * seconds from StartTimer. At the end a caller picks either a time-based or a result-based score;
 * the panel scales in over 0.2 s, then the score counts up on screen with a coin sound per step.
 * Opening settings after scoring shrinks the panel, and closing them restores it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;
using System;
using System.Collections;

public class LevelStatisticsPanel : MonoBehaviour
{
    public GameObject panel;

    public Animator animFoot;
    public GameObject particle;
    public GameObject blocker;
    public Image levelImage;
    public Text textScore;

    [Space(20)]
    [Range(0, 5)]
    public float MaxTimeFor5Age;

    [Space(20)]
    [Range(0, 5)]
    public float MaxTimeFor2Age;

    public Ease easing = Ease.InCubic;
    public int Age;

    private static LevelStatisticsPanel instance = null;
    private bool timerWork = true;
    private float timer;
    private int score;
    private int _age;
    private float max;
    private bool scored;

    public static LevelStatisticsPanel Instance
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
        // The first instance becomes Instance and reads the age; a later one removes only this
        // component, not its GameObject.
        if (instance == null)
        {
            instance = this;
            GetAge();
        } else
        {
            DestroyImmediate(this);
        }
    }

    private void OnEnable()
    {
        SettingsPanel.OnSettingsShown += _OnSettingsShown;
    }

    private void OnDisable()
    {
        SettingsPanel.OnSettingsShown -= _OnSettingsShown;
    }

    private void _OnSettingsShown(bool is_shown)
    {
        // Before any scoring call the panel is left alone. After scoring it hides while settings
        // are shown and comes back without replaying the count.
        if (scored)
            ShowPanelWithoutScore(!is_shown);
    }

    IEnumerator GoTimer()
    {
        while (timerWork)
        {
            // Increments before waiting, so timer is 1 right after StartTimer; stopping after 90.5
            // s of play leaves it at 91.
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
        // A stored age of zero or more wins; otherwise the inspector Age is used, falling back to
        // 2 when it is 0.
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age, storageIndex: -1) >= 0)
        {
            _age = BufferManager.GetVar<int>(BufferManagerData.Vars.Age);
        }
        else
        {
            if (Age != 0)
                _age = Age;
            else
                _age = 2;
        }
    }

    private void Scoring()
    {
        // Turns seconds into minutes to match the 0–5 max-time fields; age 5 uses MaxTimeFor5Age
        // and every other age uses MaxTimeFor2Age.
        timer /= 60;

        if (_age == 5)
            max = MaxTimeFor5Age;
        else
            max = MaxTimeFor2Age;
    }

    private void CalculatingScoreInResult(float result, float maxScore)
    {
        // A higher result is better. With maxScore 20, a result of 18 or more gives 50, 10–17.9
        // gives 25, 5–9.9 gives 10, and anything lower gives 5.
        if (maxScore * 0.9f <= result)
            score = 50;
        else if (maxScore * 0.5f <= result && result < maxScore * 0.9f)
            score = 25;
        else if (maxScore * 0.25f <= result && result < maxScore * 0.5f)
            score = 10;
        else if (maxScore * 0.1f <= result && result < maxScore * 0.25f)
            score = 5;
        else
            score = 5;
    }

    private void CalculatingScoreInTime(float result, float maxScore)
    {
        // Less time is better. With a max of 3 min, 150 s becomes 2.5 min, which lies in [2.1,
        // 2.7) and scores 25; 3 min or more gives 5.
        if (maxScore * 1 <= result)
            score = 5;
        else if (maxScore * 0.9f <= result && result < maxScore * 1)
            score = 10;
        else if (maxScore * 0.7f <= result && result < maxScore * 0.9f)
            score = 25;
        else if (maxScore * 0.5f <= result && result < maxScore * 0.7f)
            score = 50;
        else
            score = 50;
    }

    IEnumerator SetScoreOnTable()
    {
        // Counts from 0 through score inclusive at 0.025 s a step, so a score of 50 takes 51
        // steps, about 1.3 s.
        for (int i = 0; i <= score; i++)
        {
            AudioController.PlaySound("Monet", StreamGroup.FX, 1);
            yield return new WaitForSeconds(0.025f);

            textScore.text = i.ToString();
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

    private void ShowPanelWithoutScore(bool show)
    {
        panel.SetActive(true);
        panel.transform.DOScale(show ? 1 : 0, 0.2f)
            .SetEase(easing);
    }

    public void StartTimer()
    {
        Debug.Log("Timer started!");
        StartCoroutine(GoTimer());
    }

    public void ScoringLevelInResult(float result, float maxResult)
    {
        scored = true;
        ShowPanel(true);
        Scoring();
        CalculatingScoreInResult(result, maxResult);
    }

    public void ScoringLevelInTime()
    {
        scored = true;
        // timer is 0 only if StartTimer never ran, since the first increment happens at once;
        // scored is already set at this point.
        if (timer == 0)
        {
            Debug.LogError("Timer was not started!");
            return;
        }

        // StopAllCoroutines ends every coroutine on this component. The count-up is not affected,
        // because ShowPanel starts it only when the 0.2 s tween completes, and by then the score
        // below has already been computed.
        StopTimer();
        ShowPanel(true);
        Scoring();
        CalculatingScoreInTime(timer, max);
    }
}
