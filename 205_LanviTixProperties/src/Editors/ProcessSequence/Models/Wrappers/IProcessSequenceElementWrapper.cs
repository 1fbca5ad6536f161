namespace LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers
{
    /// <summary>
    /// Marks a selectable wrapper of a process sequence element (the selection handler of the process sequence editor handles these).
    /// </summary>
    public interface IProcessSequenceElementWrapper
    {
    }
}
