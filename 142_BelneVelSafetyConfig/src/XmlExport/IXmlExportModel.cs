/*
 * Gives the XML export read access to axis, common, space and tool data and the device controller.
 * It adds the revision and the same AssertViewModelState check that ISafetyConfigBaseVM declares.
 */
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.XmlExport
{
    public interface IXmlExportModel
    {
        ISafetyAxisData AxisData { get; }

        ICommonSafetyData CommonData { get; }

        IDeviceController DeviceController { get; }

        ISafetySpaceData SpaceData { get; }

        ISafetyToolData ToolData { get; }

        void AssertViewModelState(SafetyConfigState expectedState);

        uint GetRevision();
    }
}
