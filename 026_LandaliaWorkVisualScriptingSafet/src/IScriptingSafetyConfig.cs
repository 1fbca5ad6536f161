/*
 * Top-level scripting contract for a controller's safety configuration. It exposes feature groups
 * for hardware options, axis settings, axis information, axis monitoring, restricted-area braking,
 * communication and global parameters. It also reports the installed safety product and switches
 * safe monitoring on and off. It can export to SCG or XML, with optional overwrite, import from a
 * path and reset every parameter to its default.
 */
using Landalia.WorkVisual.Scripting.SafetyConfig.Features;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxisMonitoring;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.HardwareOptions;

namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public interface IScriptingSafetyConfig : IScriptingObject
    {
        IHardwareOptions HardwareOptions { get; }
        IAxisSetting AxisSetting { get; }
        IAxesInfo AxesInfo { get; }
        IAxisMonitoring AxisMonitoring { get; }
        IBrakingBeforeRestrictedAreas BrakingBeforeRestrictedAreas { get; }
        ICommunicationParameters CommunicationParameters { get; }
        IGlobalParameters GlobalParameters { get; }
        SafetyProduct InstalledSafetyProduct { get; }
        bool IsSafeMonitoringActive { get; }
        void ActivateSafeMonitoring();
        void DeactivateSafeMonitoring();
        void ExportScg(string filePath);
        void ExportScg(string filePath, bool overwrite);
        void ExportXml(string filePath);
        void ExportXml(string filePath, bool overwrite);
        void Import(string path);
        void ResetAllParameterValuesToDefault();
    }
}
