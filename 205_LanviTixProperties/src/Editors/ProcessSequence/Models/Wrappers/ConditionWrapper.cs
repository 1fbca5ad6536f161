/*
 * Wraps an ICondition model, adding nothing beyond the base constructor.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers
{
    public class ConditionWrapper : ProcessSequenceElementWrapper<ICondition>
    {
        public ConditionWrapper(ICondition condition) : base(condition)
        {
        }
    }
}
