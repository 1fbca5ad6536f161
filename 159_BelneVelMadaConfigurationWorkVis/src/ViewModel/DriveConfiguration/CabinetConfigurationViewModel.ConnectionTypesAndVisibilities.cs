/*
 * Enumerations for cabinet connection types and fieldbus types, and an interface reporting whether
 * fieldbus connections are visible. The default value of FieldBusType is EtherCat, not Unknown,
 * because Unknown is 2.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CoreUtil;
using BelneVel.MadaConfiguration.ViewModel;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    public enum ConnectionTypes
    {
        FieldBus = 0,
        FastMeasuring = 1,
        DriveConfig = 2
    }

    public enum FieldBusType
    {
        EtherCat = 0,
        Ebus = 1,
        Unknown = 2
    }

    public interface ICabinetItemVisibilities
    {
        bool FieldbusConnections { get; }
    }
}
