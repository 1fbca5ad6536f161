/*
 * Holds an EtherCAT station name exactly as given, with a validation result built from it, and
 * compares names by their display text.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Topology.Infrastructure;
using BelneVel.Dtms.Base.Topology.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using System;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device
{
    public class EtherCatNameOfStation : IEtherCatNameOfStation
    {
        public EtherCatNameOfStation([NotNull] string displayName)
            : this(new PunycodeTransformer(), new EtherCatNameValidator())
        {
            // The chained constructor does nothing with the transformer and validator it receives,
            // so the name is stored unchanged. A null name is rejected here.
            DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
            ValidationResult = new ValidationResult(displayName);
        }

        private EtherCatNameOfStation(IPunycodeTransformer profinetNameTransform, INameValidator profinetNameValidator)
        {
        }

        public bool Equals(ITopologyNameOfStation other)
        {
            // Exact, case-sensitive match. A null other gives false.
            return DisplayName.Equals(other?.DisplayName);
        }

        public string DisplayName { get; }

        public ValidationResult ValidationResult { get; }

        public int CompareWithEncoding(ITopologyNameOfStation stationNameToCompare)
        {
            // The argument comes first, so a negative result means the other name sorts before
            // this one. A null other gives a negative result when this name is non-null.
            return string.Compare(stationNameToCompare?.DisplayName, DisplayName, StringComparison.InvariantCulture);
        }
    }
}
