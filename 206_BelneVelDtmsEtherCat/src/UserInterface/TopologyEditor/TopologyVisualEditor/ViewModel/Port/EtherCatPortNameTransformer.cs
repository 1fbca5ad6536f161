/*
 * Builds the saved-connection form of a port's full name by bracketing the station, so station
 * "S1" and port "A" give "[S1]:A".
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    using Interfaces;

    public class EtherCatPortNameTransformer : IEtherCatPortNameTransformer
    {
        public string ToPortFullName(string stationName, string portName)
        {
            return "[" + stationName + "]:" + portName;
        }
    }
}
