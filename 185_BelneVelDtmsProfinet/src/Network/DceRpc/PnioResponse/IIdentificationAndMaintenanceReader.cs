using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    /// <summary>
    /// One ReadData overload for each record type from IdentificationAndMaintenance0 to
    /// IdentificationAndMaintenance5. The static type of the argument picks the overload, so an
    /// implementer handles each I&amp;M record in its own method.
    /// </summary>
    public interface IIdentificationAndMaintenanceReader
    {
        void ReadData(IdentificationAndMaintenance0 im0);

        void ReadData(IdentificationAndMaintenance1 im1);

        void ReadData(IdentificationAndMaintenance2 im2);

        void ReadData(IdentificationAndMaintenance3 im3);

        void ReadData(IdentificationAndMaintenance4 im4);

        void ReadData(IdentificationAndMaintenance5 im5);
    }
}
