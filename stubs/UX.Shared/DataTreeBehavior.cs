// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's behaviour of data trees (positions): delete, copy and paste go through the teach context's commands.</summary>
    public static class DataTreeBehavior
    {
        /// <summary>Runs the teach context command (delete, paste, copy) for the selected positions.</summary>
        public static void TeachContextDelete(IActionItem command)
        {
            Run(command);
        }

        /// <summary>Runs the teach context copy command; with cut, the copied positions are removed afterwards by the paste.</summary>
        public static void TeachContextCopy(bool cut, IActionItem command)
        {
            Run(command);
        }

        private static void Run(IActionItem command)
        {
            if (command == null)
            {
                return;
            }

            command.EvaluateCanExecute();
            if (command.CanExecute)
            {
                command.Execute();
            }
        }
    }
}
