/*
 * Gives three layering levels, Down, Mid and Top, numbered from zero to two.
 */
namespace Welrolio
{
    public enum Depth{Down , Mid , Top }
}
