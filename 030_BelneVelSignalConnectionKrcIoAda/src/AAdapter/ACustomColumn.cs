/*
 * Defines a column for the signals of type T. Subclasses give its name, header text, alignment,
 * size type and width, compare two signals, supply a signal's cell text (which may be null), and
 * decide per tree item whether the column applies.
 */
using JetBrains.Annotations;
using Syritia.SignalConnection;
using static Syritia.SignalConnection.ConnectionControlColumn;


namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
	#region Summary

	/// <summary>
	/// ACustomColumn describes a custom column shown for the signals of an adapter.
	/// </summary>

	#endregion


	public abstract class ACustomColumn<T>
		where T : ASignal<T>
	{
        #region Visual Items

        [NotNull]
        public abstract string Name { get; }

        [NotNull]
        public abstract string HeaderText { get; }

        public abstract Alignment Alignment { get; }

        public abstract ColumnSizeType SizeType { get; }

        public abstract int Width { get; }

        #endregion


        public abstract int Compare(T signal1, T signal2);

		[CanBeNull]
		public abstract string GetText(T signal);

        public abstract bool IsValidFor([NotNull] ATreeItem<T> treeItem);

    }
}
