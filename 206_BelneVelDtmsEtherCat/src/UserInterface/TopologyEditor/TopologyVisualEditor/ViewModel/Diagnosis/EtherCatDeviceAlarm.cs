/*
 * Stores the message id of one validation result and its optional format parameters. ParamStrings
 * stays null when the one-argument constructor is used.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public class EtherCatDeviceAlarm : IEtherCatDeviceAlarm
    {
        public EtherCatDeviceAlarm(EtherCatMessage etherCatMessage)
        {
            EtherCatMessage = etherCatMessage;
        }

        /// <summary>
        /// Chains to the message-only constructor, then adds the parameters.
        /// </summary>
        public EtherCatDeviceAlarm(EtherCatMessage etherCatMessage, object[] paramStrings) : this(etherCatMessage)
        {
            ParamStrings = paramStrings;
        }

        public EtherCatMessage EtherCatMessage { get; }
        public object[] ParamStrings { get; }
    }
}
