/*
 * Holds a port's label and name as read-only strings.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IPortData
    {
        string Label { get; }
        string Name { get; }
    }
}
