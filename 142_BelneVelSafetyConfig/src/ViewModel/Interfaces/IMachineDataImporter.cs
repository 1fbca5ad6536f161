using System;
using System.Collections.Generic;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Disposable; dispose it after the import. The obsolete Compare and DoImport remain beside
    /// their replacements.
    /// </summary>
    public interface IMachineDataImporter : IDisposable
    {
        /// <summary>
        /// Gets list of parameters mapped to differences between the original and
        /// the imported safety machine data.
        /// </summary>
        /// <returns>List of changed safety machine data</returns>
        [Obsolete("Use GetMachineDataDifferences instead.")]
        IList<ParameterCompareData> Compare();

        /// <summary>
        /// Gets list of parameters mapped to differences between the original and
        /// the imported safety machine data.
        /// </summary>
        /// <returns>List of changed safety machine data</returns>
        IList<ParameterCompareData> GetMachineDataDifferences();

        /// <summary>
        /// Import the safety machine data.
        /// </summary>
        void ImportMachineData();

        /// <summary>
        /// The Obsolete attribute without an error flag only raises a warning, so existing calls
        /// still compile.
        /// </summary>
        [Obsolete("Use ImportMachineData instead.")]
        void DoImport();
    }
}
