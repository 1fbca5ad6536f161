namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    /// <summary>
    /// An Condition of a step of a process sequence, shown with its parameters in the property box.
    /// </summary>
    public interface ICondition : IProcessSequenceElementWithParameters
    {
    }
}
