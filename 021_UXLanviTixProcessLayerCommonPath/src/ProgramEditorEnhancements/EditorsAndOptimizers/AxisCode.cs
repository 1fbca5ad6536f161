namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    /// <summary>
    /// An axis of a position's frame with its sign, in the order of the teach view's "align to"
    /// choices (+Z, -Z, +Y, -Y, +X, -X); stored as int in the path's properties.
    /// </summary>
    public enum AxisCode
    {
        PositiveZ = 0,
        NegativeZ = 1,
        PositiveY = 2,
        NegativeY = 3,
        PositiveX = 4,
        NegativeX = 5
    }
}
