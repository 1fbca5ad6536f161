/*
 * Machine-level safety settings: per-axis coupling, ID and type lists, several single enum and
 * uint settings, and a Name. Values holds the settings as a flat list and DisplayValues offers a
 * bindable view. RefreshAllowedOverwrites takes a flag and recomputes which values may be
 * overwritten.
 */
using System.Collections.Generic;
using System.Windows.Data;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyMachineData
    {
        IEnumValueData A4Fix { get; }
        IEnumValueData A5Link { get; }
        IList<IEnumValueData> AxisCoupling { get; }
        IList<IUIntValueData> AxisIds { get; }
        IList<IEnumValueData> AxisTypes { get; }
        ITypedValueData<uint> Et1Ax1 { get; }
        ITypedValueData<uint> Et1Ax2 { get; }
        ITypedValueData<uint> Et1Ax3 { get; }
        IUIntValueData ExAxNum { get; }
        IEnumValueData ExKinEt1 { get; }
        string Name { get; }
        IList<IValueData> Values { get; }
        ListCollectionView DisplayValues { get; }

        void RefreshAllowedOverwrites(bool forceAllPossible);
    }
}
