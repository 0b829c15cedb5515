/// <summary>
/// Level tutorials shown once; names are PlayerPrefs keys.
/// </summary>
public enum LevelsEducations
{
    LevelHarvesterEducation,
    LevelExcavatorsEducation,
}
