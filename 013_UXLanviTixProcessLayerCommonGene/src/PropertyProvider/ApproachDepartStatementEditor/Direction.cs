namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.ApproachDepartStatementEditor
{
    /// <summary>
    /// Direction of a move in the approach or depart editor; Non means no direction.
    /// </summary>
    public enum Direction
    {
        Non,
        Up,
        Down,
        // Names of the collision free pattern editor: approach segments run forward (down onto the reference), depart ones backward.
        Forward = Down,
        Backward = Up
    }
}
