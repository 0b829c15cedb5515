using System.Collections;
using System.Collections.Generic;
using OBTAVEL_Tutorials;
using UnityEngine;
using DG.Tweening;
using OBTAVEL.Audio;
using Debug = UnityEngine.Debug;

/// <summary>
/// Этот класс управляет подсказкой
/// </summary>
public class LevelPaintingFinger : MonoBehaviour
{
	/// <summary>
	/// Путь движения ладоней при закрашивании пола у ворот цеха
	/// </summary>
	public Transform[] array;

	/// <summary>
	/// ЦЕПОЧКА вызываемых функций
	/// </summary>
	private FingerTutorial finger1;
	/// <summary>
	/// Hint steps; each returns a duration in seconds.
	/// </summary>
	private List<System.Func<float>> chainOfFuncts;
	private int countAction;
	private bool harvesterStartMove;
	private int timer;
	private int age;
	private int countPlay;
	private int lastCountPlay;
	private bool timerWork = true;

	private void Awake()
	{
		// Инитим ладошки пальца
		FingerManager.Init();

		// ЛАДОШКА №1
		// Закрашивание пола у ворот цеха
		finger1 = new FingerTutorial(
			new DragNDrop(array, 2, PathType.CatmullRom, PathMode.Full3D).SetLoops(-1, LoopType.Restart));
	}

	/// <summary>
	/// The idle timer starts with the scene.
	/// </summary>
	private void Start()
	{
		AddFunctionsToChain();
		StartCoroutine("GoTimer");
	}

	private void Check()
	{
		if (finger1 != null && finger1.IsPlaying)
		{
			finger1.Hide();
		}
	}

	private void OnEnable()
    {
        SubscribeInEvents();
    }

    private void OnDisable()
    {
        UnSubscribeInEvents();
    }

    #region Subscribers

    private void SubscribeInEvents()
    {
        PaintingController.startSpray += StopPlay;
    }

    private void UnSubscribeInEvents()
    {
        PaintingController.startSpray -= StopPlay;
    }

    #endregion
    /// <summary>
    /// ЦЕПОЧКА вызываемых функций
    /// </summary>
    public void AddFunctionsToChain()
    {
		chainOfFuncts = new List<System.Func<float>>();
		chainOfFuncts.Add(DrugSpray);
	}

	/// <summary>
	/// Отсюда все начинается! Вызываем цепочку вызываемых функций
	/// </summary>
	protected void GoHint()
	{
		chainOfFuncts[0]();
		StopTimer();
		Go_Timer();
	}

	/// <summary>
	/// Таймер. Если какое-то время нет действий со стороны ребенка - показываем подсказку
	/// </summary>
	/// <returns></returns>
	private IEnumerator GoTimer()
	{
		// Counts whole seconds of inactivity; from ten on, the hint is retriggered every second
		// until some action resets the counter.
		while (timerWork)
		{
			timer++;
			if (timer >= 10)
			{
				print("START FINGERHINT!!!! -" + countAction);
				// Rebuilds the chain each time so RemoveRange below starts from the full list.
				AddFunctionsToChain();
				// countAction is only reset to 0 here, so index 0 always stays in range.
				if (countAction < 9)
				{
					ResetFunctionInChainAndPlay(countAction);
				}
			}
			yield return new WaitForSeconds(1);
		}
	}
	/// <summary>
	/// Это надо вызывать в момент, когда ребенок что-то делает!
	/// </summary>
	public void StopTimer()
	{
		// StopCoroutine by name only stops coroutines started by name, which both starters here
		// do.
		StopCoroutine("GoTimer");
		timer = 0;
		timerWork = false;
	}

	/// <summary>
	/// Это надо вызывать, когда ребенок отпустил палец
	/// </summary>
	private void Go_Timer()
	{
		timerWork = true;
		StartCoroutine("GoTimer");
	}


   

	private float DrugSpray()
	{
		// Plays only while no painting is in progress and the hint is not already running; the
		// returned value is unused here.
		if (!PaintingController.Instance.IsPaintingInProcess() && !finger1.IsPlaying)
		{
			finger1.Play();
		}
		return 4;
	}

    /// <summary>
    /// Spraying hides the hand and restarts the idle count from zero.
    /// </summary>
    private void StopPlay()
    {
	    Check();
        StopAllCoroutines();
        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// выполняем один шаг в цепочке функций
    /// </summary>
    /// <param name="countAction">count action.</param>
    public void ResetFunctionInChainAndPlay(int countAction)
	{
		// After five hint resets the timer shuts down for good.
		if (countPlay < 5)
		{
			chainOfFuncts.RemoveRange(0, countAction);
			GoHint();

		}
		else
		{
			StopAllCoroutines();
			StopTimer();
		}

	}

	/// <summary>
	/// Это надо вызвать, когда показывается младший персонаж и игра стоит на паузе
	/// </summary>
	public void StopFingers()
	{
		Check ();
	}

    /// <summary>
    /// Сбрасывает подсказку если нужно при паузе игры
    /// </summary>
    public void ResetFingerHint()
    {
		// Each reset counts toward the five-reset limit checked before showing a hint.
		countPlay++;
		lastCountPlay = countPlay;
		harvesterStartMove = false;
		countAction = 0;
		StopTimer();
		Go_Timer();
    }
}
