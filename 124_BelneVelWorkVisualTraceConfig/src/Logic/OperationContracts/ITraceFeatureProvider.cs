using System.Xml.Schema;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Provides access the trace features available in WorkVisual
    /// </summary>
    public interface ITraceFeatureProvider
    {
        /// <summary>
        /// Attempts to load trace features from the data directory. It is assumed to have the following folder structure:
        /// 
        /// <code>
        /// <b>DataDirectoryPath</b>
        ///     |
        ///     +-- <b>Features</b>
        ///              |
        ///              +-- <b>Schemes</b> <-- Folder containing a single schema file for validating all other trace features
        ///              |
        ///              +-- <b>Protected</b> <-- Trace features for protected controllers
        ///              |        |
        ///              |        +--- <b>V1.2.3</b> <--- Version can be found in the manifest file of the zip file
        ///              |                    |
        /// <c>             |                    +--- Arm_ArmCore_ComboInputValues_V1.2.3.zip <-- File name must have the following pattern</c> Name_ControllerVersion_V1.2.3.zip
        /// <c>             |                    +--- Arm_ArmCore_InputValues_V1.2.4.zip               </c>
        /// <c>             |                    +--- Arm_Core_ActualOutputValues_V1.2.5.zip             </c>
        /// <c>             |                    +--- Arm_Core_MergedCounter_V1.2.6.zip          </c>
        /// <c>             |                    +--- Arm_Core_OutputValues_V1.2.7.zip </c>
        ///              |
        ///              +-- <b>Expert</b> <-- Trace features for expert controllers
        /// </code>
        /// 
        /// For each feature a folder exists on <c>DataDirectoryPath\Features\" + "Protected or Expert</c> and all installed version
        /// a folder with a single zip file. Only trace features which are zip files are analyzed.
        /// 
        /// The schema folder contains one schema a schema file wich has to match the major, minor and build version of the installed
        /// trace automation package. The file has to exist in the form of Schema_Major.Minor.Build.xsd.
        /// 
        /// Only trace features that are not dependent on a option package are loaded. Only the highest version is loaded.
        /// </summary>
        /// <param name="dataDirectoryPath">The WorkVisual data directory path.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <param name="controllerType">Type of the controller.</param>
        /// <returns>Returns a instance of <see cref="DeserializationResultList{T}"/> as result.</returns>
        DeserializationResultList<TraceFeatureData> GetTraceFeatures(
            [NotNull] string dataDirectoryPath, 
            [NotNull] string controllerVersion, 
            ControllerType controllerType);
    }
}
