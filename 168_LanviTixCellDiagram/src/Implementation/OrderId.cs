/*
 * Sort keys for nodes; NodeBase.CompareTo orders them ascending, so Default (200) comes before
 * Cell and PhysicalObject comes last.
 */
namespace LanviTix.CellDiagram.Implementation
{
    public enum OrderId
    {
        Default = 200,
        Cell = 1000,
        Controller = 2000,
        ActiveDevice = 3000,
        Fieldbus = 5000,
        Safety = 6000,
        OptionPackages = 7000,
        BrakeTest = 8000,
        PhysicalObject = 10000
    }
}
