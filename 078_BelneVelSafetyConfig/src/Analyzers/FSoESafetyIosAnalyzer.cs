using System.Collections.Generic;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;

namespace BelneVel.SafetyConfig.Analyzers
{
    /// <summary>
    ///     <para>
    ///         Eine Prüfung auf die Anzahl der FSoE-Ios.
    ///     </para>
    ///     Das Modul erkennt anhand des <see cref="IDeviceController"/>, welcher diesem
    ///     Analysator überreicht wird, in welchen Fall die Anzahl zwischen FSoE-Eingängen
    ///     und Ausgängen differiert. Um die Fehlermeldung zu erzeugen.
    /// </summary>
    public class FSoESafetyIosAnalyzer:AnalyzerBase<IDeviceController>
    {
        /// <summary>
        /// Supplies the safety node behind each fieldbus node; the test constructor injects a
        /// replacement.
        /// </summary>
        private readonly ICommunicationInterface communicationInterface;
        private IIndexedResourceAccessor safetyWorkVisualResources;

        /// <summary>
        ///     Der Default-Konstruktor. Erzeugt
        ///     eine Instanz der Klasse <see cref="FSoESafetyIosAnalyzer"/>.
        /// </summary>
        public FSoESafetyIosAnalyzer()
        {
            communicationInterface = new CommunicationInterface();
        }

        internal FSoESafetyIosAnalyzer(ICommunicationInterface communicationInterface, IIndexedResourceAccessor indexedResource)
        {
            this.communicationInterface = communicationInterface;
            safetyWorkVisualResources = indexedResource;
        }

        private IIndexedResourceAccessor SafetyWorkVisualResources
        {
            // Created lazily on first use unless a resource accessor was injected.
            get { return safetyWorkVisualResources ?? (safetyWorkVisualResources = new FrameworkResourceAccessor("SafetyConfigWorkVisual")); }
        }

        /// <summary>
        /// Ermittelt die Mängel an einem Device (z. B. einen Controller).
        /// </summary>
        /// <param name="objectToAnalyse"></param>
        /// <returns></returns>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyse)
        {
            foreach (var fieldbusNode in objectToAnalyse.FieldBusNodes)
            {
                // Only nodes on the EtherCAT extension bus are checked; both the category GUID and
                // the category name must match.
                if (fieldbusNode.FieldBusDescription.BusCategoryValue.Equals(SafetyConfigConstants.EtherCatGuid) && 
                    fieldbusNode.FieldBusDescription.BusCategoryName.Equals(SafetyConfigConstants.ExtensionBusName))
                {
                    var fieldbusNodeFso = communicationInterface.GetFsoeNode(fieldbusNode);
                    if (fieldbusNodeFso == null) continue;
                    // Both counts are read as strings and compared as text.
                    var numberOfSafeInputs =
                        fieldbusNodeFso.PropertiesRoot.GetValue<string>("NumberOfSafeInputs");
                    var numberOfSafeOutputs =
                        fieldbusNodeFso.PropertiesRoot.GetValue<string>("NumberOfSafeOutputs");
                    if (numberOfSafeInputs != numberOfSafeOutputs)
                    {
                        // The message is formatted with the node's display name, and one error is
                        // reported for each mismatching node.
                        var description = SafetyWorkVisualResources.GetString(this, "FSoESafeIosNotEqual",
                                                                               fieldbusNodeFso.DisplayName);
                        yield return AnalyzerResult.Error(this, "FSoESafeIosNotEqual", description, new Solution[0]);
                    }
                }
            }
        }
    }
}
