using System;

namespace Syritia.Components
{
    /// <summary>
    /// No component offers a command of the requested name.
    /// </summary>
    [Serializable]
    public class SyritiaCommandNotInstalledException : GeneralSyritiaException
    {
        public SyritiaCommandNotInstalledException(string commandName)
            : base("Command not installed: " + commandName)
        {
        }
    }
}
