using UnityEngine;
using OBTAVEL;

public class GameSettingsSaver : MonoBehaviour
{
    private static GameSettingsSaver instance = null;

    public static GameSettingsSaver Instance { get { return instance; }}

    private void Awake()
    {
        // Only the first instance is kept; a later copy removes its whole GameObject, unlike
        // LevelWorkshopController.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Сохранение трофея всех уровней
    /// </summary>
    public void SaveAllLevelsDone()
    {
        // Save writes to disk right away, so the trophy stays stored even if the app is closed
        // abruptly.
        PlayerPrefs.SetInt("allLevelsDone", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Загрузка трофея всех уровней
    /// </summary>
    /// <returns></returns>
    public bool IsAllLevelsDone()
    {
        if (PlayerPrefs.HasKey("allLevelsDone"))
        {
            // A missing key and any stored value other than 1 both count as not done.
            int value = PlayerPrefs.GetInt("allLevelsDone");
            if (value == 1)
            {
                return true;
            }
            if (value == 0)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Сохранить успешность мини-уроков
    /// </summary>
    /// <param name="level"></param>
    public void SaveLevelsEducation(LevelsEducations level)
    {
        // The key is the enum member's name, so renaming a member in LevelsEducations or Levels
        // orphans earlier saved progress.
        PlayerPrefs.SetInt(level.ToString(), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Сохранить успешность уровней
    /// </summary>
    /// <param name="level"></param>
    public void SaveLevelsFinished(Levels level)
    {
        PlayerPrefs.SetInt(level.ToString(), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Загрузить успешность уровней
    /// </summary>
    /// <param name="level"></param>
    public bool LoadPrefs(Levels level)
    {
        // The key is the member's name, as when saving; a missing key reads as not finished.
        if (PlayerPrefs.HasKey(level.ToString()))
        {
            int value = PlayerPrefs.GetInt(level.ToString());
            if (value == 1)
            {
                return true;
            }
            if (value == 0)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Загрузить успешность мини-уроков
    /// </summary>
    /// <param name="level"></param>
    public bool LoadPrefs(LevelsEducations level)
    {
        if (PlayerPrefs.HasKey(level.ToString()))
        {
            int value = PlayerPrefs.GetInt(level.ToString());
            if (value == 1)
            {
                return true;
            }
            if (value == 0)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Метод "разделывания" предпочтений игры
    /// </summary>
    /// <param name="level"></param>
    public void ResetGamePreferences(Levels level)
    {
        // Stores 0 rather than deleting the key, and does not call Save, so the reset reaches disk
        // only when PlayerPrefs are next saved.
        PlayerPrefs.SetInt(level.ToString(), 0);
    }
}
