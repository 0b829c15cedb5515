/*
 * Shows the map without the tour. It restores which levels are finished from saved settings, picks
 * a random unfinished level, voices it and shows only its icon, or shows every icon once all
 * levels are done. Start must run InitList before LoadSavedPreferences, since the load writes into
 * the dictionary that InitList creates. Choosing a level marks it finished both in the dictionary
 * and in GameSettingsSaver. Whichever icons are shown, GoTimer then loads the chosen icon's scene,
 * or a random icon's scene, after about ten seconds unless an icon tap stops it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using OBTAVEL;
using OBTAVEL.Audio;

public class MapSkeepController : MonoBehaviour
{
	/// <summary>
	/// Порядок иконок по индексам должен совпадать с порядком уровней в перечислении Scenes
	/// </summary>	
	public SkinnedMeshRenderer[] flagsObjects;
	/// <summary>
	/// Index i is cast to Levels in RandChoiseLevel, and ActivateAllIcons walks the first
	/// levelsList.Count entries.
	/// </summary>
	public GameObject[] icons;
	public GameObject icon_garage;
	public FlagLanguage[] flags;
	private List<string> phrases;
	/// <summary>
	/// Finished flag per level, filled by InitList and then overwritten from saved prefs.
	/// </summary>
	private Dictionary<Levels, bool> levelsList;
	/// <summary>
	/// Last random icon index, also used as the Levels value.
	/// </summary>
	private int indexRand;
	private int countCycle;
	private float timer;
	private Scenes nextScene;
	Levels chosenLevel;
	private bool timerWork = true;

	private IEnumerator BirdSounds(float interval)
	{
		while (true)
		{
			yield return new WaitForSeconds(interval);
			AudioController.PlaySound("Ptizu", StreamGroup.FX);
		}
	}

	private IEnumerator PlayRandomSoundWithInterval(float interval)
	{
		string[] rndSnds = {"Svarka", "Svistok", "Tyrbinka"};

		while (true)
		{
			yield return new WaitForSeconds(interval);
			AudioController.PlaySound(rndSnds[UnityEngine.Random.Range(0, rndSnds.Length)], StreamGroup.FX);
		}
	}

	/// <summary>
	/// Ten-second countdown: the count rises before each one-second wait and is checked after it,
	/// then nextScene loads with no transition unless StopTimer runs first.
	/// </summary>
	private IEnumerator GoTimer()
	{
		while (timerWork)
		{
			timer++;
			yield return new WaitForSeconds(1);
			if (timer >= 10)
			{
				StopTimer();
				SceneLoader.SwitchToScene(nextScene, OBTAVEL.SceneManagement.TransitionMethod.NONE, -1);
			}
		}
	}

	private void StopTimer()
	{
		timer = 0;
		timerWork = false;
		StopCoroutine("GoTimer");
	}

	private void Start()
	{
		AudioController.Release();
		AudioController.PlayMusic("BGMap");

		PlaySounds();
		InitList();
		LoadSavedPreferences();

		phrases = new List<string> {  "p-29", "p-30", "p-31", "p-32" };

		// If every level is already saved as done, all icons are shown.
		if (!GameSettingsSaver.Instance.IsAllLevelsDone())
		{
			if (HasSomeUnDoneLevel())
			{
				bool hasLevel;
				// Retries random picks until one lands on an unfinished level, which
				// HasSomeUnDoneLevel has just shown to exist.
				do
				{
					hasLevel = RandChoiseLevel();
				} while (!hasLevel);
			}
			else
			{
				// All levels are finished but the all-done flag was not saved yet, so it is
				// recorded and later starts take the branch below.
				GameSettingsSaver.Instance.SaveAllLevelsDone();
				ActivateAllIcons();
			}
		}
		else
		{
			ActivateAllIcons();
		}
	}

	private void OnEnable()
	{
		IconController.tapOnIcon += StopTimer;
	}

	private void OnDisable()
	{
		IconController.tapOnIcon -= StopTimer;
	}

	private void PlaySounds()
	{
		AudioController.PlaySound("Zavod", StreamGroup.FX, 1, true);
		StartCoroutine(BirdSounds(8));
		StartCoroutine(PlayRandomSoundWithInterval(3));
	}

	private void InitList()
	{
		// All nine levels start unfinished; LoadSavedPreferences then overwrites each value.
		levelsList = new Dictionary<Levels, bool>();
		levelsList.Add(Levels.LevelExcavators, false);
		levelsList.Add(Levels.LevelHarvester, false);		
		levelsList.Add(Levels.LevelPorters, false);
		levelsList.Add(Levels.LevelSawmil, false);
		levelsList.Add(Levels.LevelSclad, false);
		levelsList.Add(Levels.LevelSculpture, false);		
		levelsList.Add(Levels.LevelShipment, false);
		levelsList.Add(Levels.LevelSorter, false);
		levelsList.Add(Levels.LevelWelding, false);		
	}

	private void SetFlags()
	{
		foreach (var langFlag in flags)
			if (langFlag.language == Languages.Languages.GetLanguage())
				foreach (var flag in flagsObjects)
					flag.material = langFlag.material;
	}

	/// <summary>
	/// Returns the clip length, or 0 when there is no localized clip or the phrase is already
	/// playing; Voice ignores the value.
	/// </summary>
	private float Phrase(string phrase)
	{
		var sound = LocalizationManager.GetSound(phrase);
		if (sound != null && !AudioControllerBase.IsSoundPlaying(phrase)) 
		{
			AudioController.GetGroup(StreamGroup.VOICE).Release();
			float length = sound.length;
			AudioController.PlaySound(phrase, StreamGroup.VOICE);
			return length;
		}
		else return 0;
	}

	/// <summary>
	/// Shows one icon, makes it tappable and animated, and starts the ten-second countdown to the
	/// scene named by its IconController.
	/// </summary>
	private void ActivateIcon(int index)
	{
		icons[index].SetActive(true);
		icons[index].gameObject.GetComponent<IconController>().CanTap = true;
		icons[index].gameObject.GetComponent<Animator>().enabled = true;
		nextScene = icons[index].gameObject.GetComponent<IconController>().scene;
		StartCoroutine("GoTimer");
	}

	/// <summary>
	/// Loops over levelsList.Count icons, so icons needs at least nine entries; the auto-switch
	/// target is a random icon, e.g. with nine icons Range(0, 9) gives 0 to 8.
	/// </summary>
	private void ActivateAllIcons()
	{
		for (int i = 0; i < levelsList.Count; i++)
		{
			icons[i].SetActive(true);
			icons[i].gameObject.GetComponent<IconController>().CanTap = true;
			icons[i].gameObject.GetComponent<Animator>().enabled = true;			
		}
		indexRand = UnityEngine.Random.Range(0, icons.Length);
		nextScene = icons[indexRand].gameObject.GetComponent<IconController>().scene;
		StartCoroutine("GoTimer");
	}	

	/// <summary>
	/// Each level has its own voice phrase key; a value not listed plays nothing.
	/// </summary>
	private void Voice(Levels nextLevel)
	{
		switch (nextLevel)
		{
			case Levels.LevelHarvester:
				Phrase("p-33");
				break;
			case Levels.LevelPorters:
				Phrase("p-77");
				break;
			case Levels.LevelSclad:
				Phrase("p-10");
				break;
			case Levels.LevelExcavators:
				Phrase("p-109");
				break;
			case Levels.LevelSawmil:
				Phrase("p-49");
				break;
			case Levels.LevelWelding:
				Phrase("p-92");
				break;
			case Levels.LevelSorter:
				Phrase("p-65");
				break;
			case Levels.LevelShipment:
				Phrase("p-86");
				break;
			case Levels.LevelSculpture:
				Phrase("p-97");
				break;			
		}
	}

	/// <summary>
	/// On the very first map start the range begins at 1, so icon 0 cannot be the first pick, and
	/// the flag is cleared for later starts. The index doubles as the Levels value, e.g. 3 becomes
	/// (Levels)3, which is why the icon order must follow the enum. Returns false and changes
	/// nothing when the pick is already finished.
	/// </summary>
	private bool RandChoiseLevel()
	{
		if (GameController.Instance.firstStartMap)
		{
			indexRand = UnityEngine.Random.Range(1, icons.Length);
			GameController.Instance.firstStartMap = false;
		}
		else indexRand = UnityEngine.Random.Range(0, icons.Length);

		chosenLevel = (Levels)indexRand;
		
		// The loop looks for the chosen key; a cast value with no entry falls through to false.
		foreach (var entry in levelsList)
		{
			if (entry.Key == chosenLevel)
				if (!entry.Value)
				{
					Voice(chosenLevel);
					ActivateIcon(indexRand);
					levelsList[chosenLevel] = true;

					// Saved straight away, so a level counts as done once it is offered, before it
					// is played.
					GameSettingsSaver.Instance.SaveLevelsFinished(chosenLevel);
					GameController.Instance.level = chosenLevel;
					return true;
				}						
		}
		return false;
	}

	private bool HasSomeUnDoneLevel()
	{
		foreach (var entry in levelsList)
		{
			if (!entry.Value) return true;
		}
		return false;
	}

	/// <summary>
	/// Clears saved progress and the dictionary for Levels values 0 to Count - 1, using the same
	/// index-to-enum order.
	/// </summary>
	private void ResetPreferences()
	{
		for (int i = 0; i < levelsList.Count; i++)
		{
			GameSettingsSaver.Instance.ResetGamePreferences((Levels) i);
			levelsList[(Levels) i] = false;
		}
	}

	/// <summary>
	/// Each level's finished flag comes from GameSettingsSaver; the dictionary must already exist.
	/// </summary>
	private void LoadSavedPreferences()
	{
		levelsList[Levels.LevelHarvester] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelHarvester);
		levelsList[Levels.LevelPorters] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelPorters);
		levelsList[Levels.LevelSclad] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelSclad);
		levelsList[Levels.LevelExcavators] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelExcavators);
		levelsList[Levels.LevelSawmil] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelSawmil);
		levelsList[Levels.LevelWelding] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelWelding);
		levelsList[Levels.LevelSorter] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelSorter);
		levelsList[Levels.LevelShipment] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelShipment);
		levelsList[Levels.LevelSculpture] = GameSettingsSaver.Instance.LoadPrefs(Levels.LevelSculpture);
	}
}
