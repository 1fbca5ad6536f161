using System;

namespace Syritia.Components
{
    /// <summary>
    /// No component of the requested name is listed in the configuration.
    /// </summary>
    [Serializable]
    public class SyritiaComponentNotInstalledException : GeneralSyritiaException
    {
        public SyritiaComponentNotInstalledException(string componentName)
            : base("Component not installed: " + componentName)
        {
        }
    }
}
