/*
 * Declares the last drop target component and a reset of the last highlight.
 */
namespace LanviTix.ObjectStoreMagic.DragDropHighlighting
{
    using TelveVo.Create3D;

    public interface IDragDropHighlighting
    {
        ISimComponent LastDropTargetComponent { get; }

        void ResetLastHighlighted();
    }
}
