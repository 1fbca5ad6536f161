/*
 * The three buttons a countdown can target, numbered zero to two.
 */
namespace BelneVel.Controls.MessageBoxWithCounter
{
    public enum LandaliaMessageBoxButtons
    {
        Yes = 0,
        No = 1,
        Cancel = 2,
    }
}
