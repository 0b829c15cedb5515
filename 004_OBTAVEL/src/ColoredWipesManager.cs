/*
 * Runs the coloured-wire minigame. Broken wire pieces raise TapOnWipe with their colour, and this
 * manager decides whether the taps make a match. It tells the listening wire objects through
 * ColorsMatched or ColorsNotMatched. After three whole wires it raises GameOverEvent and plays
 * both particle effects. The age read from LevelWorkshopController picks the tap rule when the
 * component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Workshop;

public class ColoredWipesManager : MonoBehaviour
{
    public System.Action GameOverEvent;

    private static ColoredWipesManager instance;
    public static ColoredWipesManager Instance => instance;

    [SerializeField] private GameObject[] levels;
    [SerializeField] private ParticleSystem wellDone;
    [SerializeField] private ParticleSystem stars;

    public static event Callback ColorsMatched;
    public static event CallbackEmpty ColorsNotMatched;

    private string currentColour = string.Empty;
    private int countTap, countWholeWipes;

    void Awake()
    {
        // The first instance becomes the shared one. A later one destroys only its own component,
        // not its GameObject.
        if (instance == null)
            instance = this;
        else
            DestroyImmediate(this);
    }

    void Start()
    {
        
    }
    void Update()
    {
        
    }
    private void OnEnable()
    {
        // Only age 5 gets pair matching, and every other age gets the single-tap rule. The choice
        // is made again on each enable.
        if(LevelWorkshopController.Instance.GetAge() == 5)
            WireBrokenController.TapOnWipe += On_TapOnWipeFor5Age;
        else
            WireBrokenController.TapOnWipe += On_TapOnWipeFor2Age;
    }
    private void OnDisable()
    {
        // Both handlers are removed because which one was added is not stored.
        WireBrokenController.TapOnWipe -= On_TapOnWipeFor5Age;
        WireBrokenController.TapOnWipe -= On_TapOnWipeFor2Age;
    }

    /// <summary>
    /// The first tap stores its colour, and the second tap must repeat it. For example, "red" then
    /// "red" counts one whole wire, while "red" then "blue" raises ColorsNotMatched and starts
    /// over.
    /// </summary>
    private void On_TapOnWipeFor5Age(string colour)
    {
        countTap++;
        if(countTap == 1)
        {
            currentColour = colour;
        }
        else if(countTap == 2 && currentColour == colour)
        {
            countWholeWipes++;
            print("COLOR CORRECT");
            ColorsMatched?.Invoke(currentColour);
            currentColour = string.Empty;
            countTap = 0;
            // Exactly three whole wires end the game.
            if (countWholeWipes == 3)
                FinishGame();
        }
        else
        {
            ColorsNotMatched?.Invoke();
            currentColour = string.Empty;
            countTap = 0;
        }
    }
    /// <summary>
    /// Each tap counts at once as a whole wire, so any three taps finish the game.
    /// </summary>
    private void On_TapOnWipeFor2Age(string colour)
    {
        currentColour = colour;
        countWholeWipes++;
        ColorsMatched?.Invoke(currentColour);
        currentColour = colour;
        if (countWholeWipes == 3)
            FinishGame();
    }

    public void SetLevel()
    {
        // The integer Random.Range excludes its upper bound, so any one of the levels can be
        // chosen. The others keep their current active state.
        int index = UnityEngine.Random.Range(0, levels.Length);

        levels[index].SetActive(true);
    }
    private void FinishGame()
    {
        GameOverEvent?.Invoke();
        wellDone.Play();
        stars.Play();
    }
}
