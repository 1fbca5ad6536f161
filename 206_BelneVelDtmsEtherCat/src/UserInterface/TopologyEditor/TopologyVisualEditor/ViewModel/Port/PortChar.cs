/*
 * Four port letters; with no explicit values, A is 0 through D at 3.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    public enum PortChar
    {
        A,
        B,
        C,
        D
    }
}
