/*
 * Base for actions that can only execute while a solution is open.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using Syritia.Components;

    using Syritia.ObjectStore;

    using TelveVo.UX.Shared;

    public class ProjectDependentActionItem : ActionItem
    {
        public ProjectDependentActionItem(string id, string displayText, string iconPath, ISyritiaComponentFramework componentFramework)
            : base(id, displayText, iconPath)
        {
            {
                var objectStore = Utils.GetService<IObjectStore>(componentFramework);
                // Evaluated on demand, so it reflects the solution state at the moment of the
                // check.
                this.canExecute = () => objectStore.Solution.IsOpen;
                // Opening or closing a solution re-runs the check, so the action's enabled state
                // follows it.
                objectStore.Solution.SolutionOpened +=
                    (sender, args) => { this.EvaluateCanExecute(); };
                objectStore.Solution.SolutionClosed +=
                    (sender, args) => { this.EvaluateCanExecute(); };
            }
        }
    }
}
