namespace BelneVel.SafetyConfig.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Access to the elements of the project model.
    /// </summary>
    public interface IAtomsElementAccess
    {
        IList<ISafetyDrive> GetAllSafetyDrives();
    }
}
