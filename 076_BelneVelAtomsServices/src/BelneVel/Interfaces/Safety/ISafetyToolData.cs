/*
 * Exposes the safety tools as a read-only list and as a bindable collection view.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyToolData
    {
        ReadOnlyCollection<ISafetyTool> Tools { get; }
        ListCollectionView ToolsView { get; }
    }
}
