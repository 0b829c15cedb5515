/// <summary>
/// State machines of the levels. The first value of each is its state before the level sets one.
/// </summary>
public static class Enumerators
{
    /// <summary>
    /// The first member of each enum is 0, the value a field of that type holds before it is
    /// assigned.
    /// </summary>
    public enum Age { STATE_NONE, STATE_TWO_YEARS, STATE_FIVE_YEARS }

    public enum AudioStates
    {
        STATE_NONE, STATE_START_AUDIO, STATE_MOVE_TO_SAWMIL, STATE_EXPAND_BOARDS, STATE_RELOAD_LEVEL,
        STATE_PRESS_REMOTE_CONTROL, STATE_PUT_DOWN, STATE_WRONG_SHELF, STATE_PICK_UP
    }

    public enum AudioStatesWelding { STATE_NONE, STATE_CHOISE_PART, STATE_STAND_PART }

    public enum AnimationStates { STATE_ANIMATION_IS_NOT_PLAYING, STATE_ANIMATION_IS_PLAYING }

    public enum HoloStates { STATE_OFF, STATE_ON }

    public enum PartingStates { STATE_START, STATE_SLICING, STATE_END }

    public enum PawStates { STATE_PICK_UP, STATE_PUT_DOWN }

    public enum SawmilStates
    {
        STATE_NONE, STATE_START, STATE_BEAM_IS_PICK_UP, WAIT_PRESS_IN_SAWMILL, STATE_BEAM_IS_PUT_DOWN,
        STATE_PART_2, DRAG_BEAM_ON_SHELF, DRAG_ALL_BEAMS_ON_CHELF, STATE_END_GAME
    }

    public enum ShipmentStates { STATE_NONE, STATE_START }

    public enum SorterStates { STATE_NONE, STATE_START, STATE_PLAYING, STATE_GAME_OVER }

    public enum WeldingStates { NONE, STATE_CHOICE_PART, STATE_PLAING_ANIMATION, STATE_GAME_OVER }
}
