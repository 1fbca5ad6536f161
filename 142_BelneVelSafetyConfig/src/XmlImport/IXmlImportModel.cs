using BelneVel.Common.ResourceAccess;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Supplies what an import needs: axis, space and tool data, the installed option flags, both
    /// resource accessors and the infrastructure values. It mirrors IXmlExportModel on the import
    /// side.
    /// </summary>
    public interface IXmlImportModel
    {
        ISafetyAxisData AxisData { get; }
        IIndexedResourceAccessor Resources { get; }

        bool SafeOperationInstalled { get; }

        bool SafeRangeMonitoringInstalled { get; }

        bool SafeSingleBrakeInstalled { get; }

        bool SafeVelocityMonitoringInstalled { get; }

        IIndexedResourceAccessor SafetyParametersResources { get; }

        ISafetySpaceData SpaceData { get; }

        ISafetyToolData ToolData { get; }

        void AssertViewModelState(SafetyConfigState expectedState);

        /// <summary>
        /// Returns a copy of all the ValueDatas that were created by the infrastructure.
        /// </summary>
        /// <returns>A deep copy of all infrastructure value datas.</returns>
        Dictionary<string, IValueData> GetAllValueData();

        /// <summary>
        /// Returns the DeviceDescriptionActualValueDictionary. See for further in detail description the method InitDeviceDescriptionActualValueParameterDictionary()
        /// in the SafetyConfigVM.cs.
        /// </summary>
        /// <returns>Dictionary which stores as key the parameter id and as value the parameter info.</returns>
        IDictionary<string, IParameterInfo> GetDeviceDescriptionIdDictionary();

        /// <summary>
        /// Same uint signature as GetRevision on the export model.
        /// </summary>
        uint GetRevision();
    }
}
