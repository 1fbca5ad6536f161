namespace Syritia.Components
{
    /// <summary>
    /// The configuration sections by name.
    /// </summary>
    public interface ISyritiaConfigSectionList
    {
        ISyritiaConfigSection this[string sectionName] { get; }
    }
}
