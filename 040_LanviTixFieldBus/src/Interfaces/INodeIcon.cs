/*
 * Icon name and tooltip text.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface INodeIcon
    {
        string IconName { get; }
        string ToolTip { get; }
    }
}
