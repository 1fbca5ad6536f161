/*
 * Wraps an IStep model, adding nothing beyond the base constructor.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers
{
public class StepWrapper : ProcessSequenceElementWrapper<IStep>
{
    public StepWrapper(IStep step) : base(step)
    {
    }
}
}
