using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The command states by their short names, for comparison with <see cref="CommandStates"/>.
    /// </summary>
    public static class CommandState
    {
        public const CommandStates Enabled = CommandStates.Enabled;
    }
}
