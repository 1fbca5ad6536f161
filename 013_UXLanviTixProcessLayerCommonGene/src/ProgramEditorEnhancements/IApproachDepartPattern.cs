/*
 * Declares a single readable and writable ShouldFill flag for approach and depart patterns.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
    public interface IApproachDepartPattern
    {
        bool ShouldFill { get; set; }   
    }
}
