/*
 * Carries a message id and the parameters used to format it.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public interface IEtherCatDeviceAlarm
    {
        EtherCatMessage EtherCatMessage { get; }
        object[] ParamStrings { get; }
    }
}
