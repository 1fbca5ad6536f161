/*
 * View-model entry for an empty numbered position under a node reference container, holding only
 * its index, expanded state and parent; Dispose clears the parent link.
 */
using System;
using System.Windows;

namespace BelneVel.ToolBaseManagement.ViewModel
{
	using BelneVel.CoreUtil.Windows;

	public class FreeSlotViewModel : NotifyPropertyChanged, IDisposable
	{
		private bool disposed;

		public FreeSlotViewModel(INodeReferencesContainer parent)
		{
			Parent = parent;
		}

		public void Dispose()
		{
			Dispose(true);
			// Cleared after the virtual Dispose so that overrides can still reach the parent.
			Parent = null;
			GC.SuppressFinalize(this);
		}

		public bool Expanded { get; set; }

		public virtual int Index { get; set; }

		public INodeReferencesContainer Parent { get; private set; }

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
