namespace Syritia.UIFramework
{
    /// <summary>
    /// A named value the components share, such as the active controller.
    /// </summary>
    public interface IContext
    {
        event ContextValueChangedEventHandler ValueChanged;

        string Name { get; }

        object Value { get; set; }
    }
}
