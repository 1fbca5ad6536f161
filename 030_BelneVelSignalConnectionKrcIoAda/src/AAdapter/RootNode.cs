/*
 * Top node of an adapter's signal tree that only serves as the parent of the stored groups. Every
 * editing member, CanCreateSignals and LoadSignal throw NotSupportedException, so callers must not
 * use them on the root.
 */
using Syritia.SignalConnection;
using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

using System.Collections.Generic;
using System.Collections.Specialized;

namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
	#region Summary

	/// <summary>
	/// RootNode is the root node of the signal tree of an adapter.
	/// It supports neither creating, editing nor loading signals.
	/// </summary>

	#endregion


	public class RootNode<S> : ATreeItem<S>
        where S : ASignal<S>
	{
        #region ITreeItemBase

        /// <summary>
        /// Even reading this property throws, so code that asks a node whether it can create
        /// signals must treat the root separately.
        /// </summary>
        public override bool CanCreateSignals
		{
			get { throw new System.NotSupportedException(); }
		}

		#endregion


		public override bool CanGroup(IEnumerable<S> signals, IecType dataType)
		{
			throw new System.NotSupportedException();
		}


		public override IList<IIOSignal> Create(AAdapter<S> adapter, IEnumerable<IIOSignal> originalSignals, ITreeItem destination, StringCollection errorMessages)
		{
			throw new System.NotSupportedException();
		}


		public override bool Delete(AAdapter<S> adapter, IEnumerable<S> signals, StringCollection errorMessages)
		{
			throw new System.NotSupportedException();
		}


		public override IList<IIOSignal> Edit(AAdapter<S> adapter, IEnumerable<S> signals, StringCollection errorMessages)
		{
			throw new System.NotSupportedException();
		}


		/// <summary>
		/// Load passes the root only as the parent and calls LoadSignal on the items it creates for
		/// child groups, so this is never reached during Load.
		/// </summary>
		public override void LoadSignal([NotNull] AAdapter<S> owner, [NotNull] ISignalDeclaration storage)
		{
			throw new System.NotSupportedException();
		}
	}
}
