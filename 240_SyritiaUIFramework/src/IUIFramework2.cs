namespace Syritia.UIFramework
{
    /// <summary>
    /// The user interface service the components ask the framework for.
    /// </summary>
    public interface IUIFramework2 : IUIFramework
    {
    }
}
