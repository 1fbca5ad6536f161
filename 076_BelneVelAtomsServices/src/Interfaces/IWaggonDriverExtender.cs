namespace BelneVel.AtomsServices.Interfaces
{
    using System.Collections.Generic;
    using BelneVel.Atoms;

    /// <summary>
    /// Extends existing waggon drivers with additional offsets.
    /// </summary>
    public interface IWaggonDriverExtender
    {
        #region Methods

        /// <summary>
        /// Provides additional offsets for waggon drivers.
        /// </summary>
        /// <param name="waggonDriverId"></param>
        /// <returns>A list with additional offsets corresponding to the waggon driver id.</returns>
        IEnumerable<WaggonDriverOffset> AddOffsets(string waggonDriverId);

        #endregion
    }
}
