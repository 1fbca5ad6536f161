using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    /// <summary>
	/// Implementation of Krc Io Tree Item.
    /// </summary>
    internal class KrcIoTreeItem : ATreeItem<KrcIoSignal>
    {
        public readonly SignalType SignalType;

        public KrcIoTreeItem(string displayName, string iconName, IOType signalDirection, SignalType signalType)
        {
            DisplayName = displayName;
            IconName = iconName;
            SignalTypes = signalDirection;
            SignalType = signalType;        
        }

        /// <summary>
        /// True, if tree item is able to create signals.
        /// </summary>
        public override bool CanCreateSignals { get { return false; } }


		/// <summary>
		/// Checks whether the specified signals can be grouped together
		/// </summary>
		public override bool CanGroup(IEnumerable<KrcIoSignal> signals, IecType dataType)
		{
			// The input is enumerated once into a new list, so sorting it leaves the caller's
			// sequence in its original order.
			var sortedSignals = signals.ToList();

			// Zero or one signal counts as groupable, since there is no gap to find.
			if (sortedSignals.Count > 1)
			{
				// Grouping does not depend on selection order, so signals are ordered by index
				// before the run is checked.
				sortedSignals.Sort((x, y) => x.Index.CompareTo(y.Index));

                var nextIndex = sortedSignals[0].Index;
			    foreach (var signal in sortedSignals)
			    {
                    // Any gap or duplicate index breaks the run, so indexes 4, 5, 6 pass while 4,
                    // 6 or 4, 4 fail.
                    if (signal.Index != nextIndex)
                        return false;

				    nextIndex++;
			    }
			}

			return true;
		}

        /// <summary>
        /// Creating signals is not supported by this tree item.
        /// </summary>
		public override IList<IIOSignal> Create(AAdapter<KrcIoSignal> adapter, IEnumerable<IIOSignal> originalSignals, ITreeItem destination, System.Collections.Specialized.StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deleting signals is not supported by this tree item.
        /// </summary>
        public override bool Delete(AAdapter<KrcIoSignal> adapter, IEnumerable<KrcIoSignal> signals, System.Collections.Specialized.StringCollection errorMessages)
        {
            throw new NotSupportedException();
        }


		/// <summary>
		/// Edit signal operation
		/// </summary>
		public override IList<IIOSignal> Edit(AAdapter<KrcIoSignal> adapter, IEnumerable<KrcIoSignal> signals, System.Collections.Specialized.StringCollection errorMessages)
		{
			// Only the first signal's type decides the path, and the cast further down throws if
			// any later signal is not analog.
			if (signals.First() is AnalogKrcIoSignal)
			{
				// Adapter events stay suppressed while the edit dialog changes signals, and they
				// resume when the edit returns or throws.
				adapter.SuppressEvents();
				try
				{
					var editSignals = AnalogKrcIoSignalEdit.EditSignals(adapter, new ReadOnlyCollection<AnalogKrcIoSignal>(signals.Cast<AnalogKrcIoSignal>().ToArray()), errorMessages);
					return editSignals;
				}
				finally
				{
					adapter.ResumeEvents();
				}
			}

			// Editing is only offered for analog signals; every other type is rejected.
			throw new NotSupportedException();
		}

        /// <summary>
        /// Loading signals is not supported by this tree item.
        /// </summary>
		public override void LoadSignal(AAdapter<KrcIoSignal> owner, ISignalDeclaration storage)
        {
            throw new NotSupportedException();
        }
    }
}
