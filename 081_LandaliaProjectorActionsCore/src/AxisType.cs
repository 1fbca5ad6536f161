/*
 * Names the four kinds that an axis type can take.
 */
namespace Landalia.Projector.ActionsCore
{
    public enum AxisType
    {
        Linear,

        Rotatory,

        Endless,

        Rotational
    }
}
