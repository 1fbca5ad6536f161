/*
 * Wraps an IProcess model, adding nothing beyond the base constructor.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers
{
    public class ProcessWrapper : ProcessSequenceElementWrapper<IProcess>
    {
        public ProcessWrapper(IProcess process) : base(process)
        {
        }
    }
}
