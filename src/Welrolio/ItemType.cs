/*
 * Lists the kinds of item; Normal is zero, so it is the default kind.
 */
namespace Welrolio
{
    public enum ItemType {Normal , BagPop , Tip , Combi , Split }
}
