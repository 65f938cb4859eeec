/*
 * Names the game's sound clips; nullbgm comes first, so it is the zero value and the default.
 */
namespace Welrolio
{
    public enum SoundName
    {
        nullbgm , button, pickup, button2, manBgm, monitoring, touchPolice, tussle, washing, gameBg, gamePrisonBreakBg ,shake_e
    }
} 
