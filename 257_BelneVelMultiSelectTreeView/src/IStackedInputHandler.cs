namespace BelneVel.MultiSelectTreeView
{
    /// <summary>
    /// An input handler that can be pushed onto the handler stack of a
    /// <see cref="Controls.MultiSelectTreeView"/>; the tree hands its input to the handlers
    /// from the top of the stack down, each through the handler interfaces it implements.
    /// </summary>
    public interface IStackedInputHandler
    {
    }
}
