/*
 * Represents one indexed entry of a component signal map as a digital KRC signal, named from the
 * map's name and the index.
 */
using TelveVo.Create3D;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
    internal class SimComponentKrcSignal : SimComponentSignal, IProjectKrcSignal
    {
        public SimComponentKrcSignal(int index, IDataType dataType, ISignalMap signalMap)
            : base(CreateKrcName(signalMap.Name, index), dataType)
        {
            Index = index;
            SignalMap = signalMap;
        }

        /// <summary>
        /// The signal counts as an input when its map is named Inputs or declares Input direction;
        /// with no map it is never an input.
        /// </summary>
        public override bool Input => SignalMap != null && 
                                      (SignalMap.Name == "Inputs" || 
                                       SignalMap.Direction == SignalMapDirection.Input);

        /// <summary>
        /// Only a signal bound to a map reports itself as a KRC signal.
        /// </summary>
        public override bool IsKrcSignal => (SignalMap != null);

        public override Enum.SignalType SignalType => Enum.SignalType.Digital;

        public int Index { get; }

        /// <summary>
        /// Map Inputs with index 5 gives $IN[5], Outputs with index 3 gives $OUT[3], and any other
        /// map name such as Sensors with index 2 gives Sensors[2].
        /// </summary>
        public static string CreateKrcName(string signalMapName, int index)
        {
            switch (signalMapName)
            {
                case "Inputs":
                    return string.Format("$IN[{0}]", index);
                case "Outputs":
                    return string.Format("$OUT[{0}]", index);
                default:
                    return string.Format("{0}[{1}]", signalMapName, index);
            }
        }
    }
}
