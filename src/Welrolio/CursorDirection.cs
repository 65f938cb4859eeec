/*
 * Lists five cursor directions, numbered from zero to four in the order they are declared.
 */
namespace Welrolio
{
    public enum CursorDirection
    {
        Down,
        Up,
        Left,
        Right,
        LeftDown,
    }
}
