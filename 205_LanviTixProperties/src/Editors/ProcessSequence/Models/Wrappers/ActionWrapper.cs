/*
 * Wraps an IAction model, adding nothing beyond the base constructor.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers
{
    public class ActionWrapper : ProcessSequenceElementWrapper<IAction>
    {
        public ActionWrapper(IAction action) : base(action)
        {
        }
    }
}
