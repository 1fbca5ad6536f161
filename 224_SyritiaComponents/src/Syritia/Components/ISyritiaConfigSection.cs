using System;

namespace Syritia.Components
{
    /// <summary>
    /// A configuration section whose changes can be observed.
    /// </summary>
    public interface ISyritiaConfigSection
    {
        event EventHandler<SectionChangedEventArgs> ConfigurationChanged;
    }
}
