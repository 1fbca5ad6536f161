namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
    /// <summary>
    /// How a signal keeps its connections: a signal of a fixed controller resource is loosely bound (its connections
    /// name it by its resource and survive a reload); a signal stored by its adapter is bound to its declaration.
    /// </summary>
    public enum Connectivity
    {
        Fixed = 0,
        Lose = 1,
    }
}
