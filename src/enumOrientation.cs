/*
 * Four orientation values, or0 to or270, numbered 0 to 3 in declaration order.
 */
namespace ZalvoZo
{
    public enum enumOrientation
    {
        or0,
        or90,
        or180,
        or270
    }
}
