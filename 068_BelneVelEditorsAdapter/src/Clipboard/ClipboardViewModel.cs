/*
 * Shows the clipboard manager's stored entries as a selectable list and writes the chosen one back
 * to the clipboard. The constructor builds the paste command and the collection, then fills the
 * collection once from GetAll, making a preview item with a teaser for each entry. Paste is
 * enabled only while an item is selected. Running it sets that item's data object on the clipboard
 * and raises CloseRequest with Cancel false, which the dialog view turns into a positive dialog
 * result and a close.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using BelneVel.Editors.Clipboard;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Krl.Refactoring.CleanUp;
using System.Collections.ObjectModel;
using System;

namespace BelneVel.EditorsAdapter.Clipboard
{
	public class ClipboardViewModel : NotifyPropertyChanged, IDisposable, ICloseRequest
	{
		#region Fields

		bool disposed;

		ICommand pasteCommand;

		ClipboardPreviewItem selectedItem;
		#endregion Fields

		#region Constructors

		public ClipboardViewModel(IClipboardManager clipboardManager)
		{
			ClipboardManager = clipboardManager;
			// CanPaste is the can-execute check, so the command stays disabled until SelectedItem
			// is set.
			PasteCommand = new RelayCommand(Paste, CanPaste);
			DataObjects = new ObservableCollection<ClipboardPreviewItem>();
			// Must run last, because it reads ClipboardManager and fills DataObjects, both
			// assigned above.
			Initialize();
		}

		#endregion Constructors

		#region Events

		public event EventHandler<CancelEventArgs> CloseRequest;

		#endregion Events

		#region Properties

		/// <summary>
		/// Gets the clipboard manager.
		/// </summary>
		public IClipboardManager ClipboardManager { get; private set; }
		public ObservableCollection<ClipboardPreviewItem> DataObjects { get; private set; }
		public ICommand PasteCommand
		{
			get
			{
				return pasteCommand;
			}
			set
			{
				pasteCommand = value;
				FirePropertyChanged(() => PasteCommand);
			}
		}

		public ClipboardPreviewItem SelectedItem
		{
			get
			{
				return selectedItem;
			}
			set
			{
				// Reselecting the same item raises no notification.
				if (selectedItem == value)
				{
					return;
				}

				selectedItem = value;
				FirePropertyChanged(() => SelectedItem);
			}
		}


		#endregion Properties
		#region Methods

		#region IDisposable

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
			}

			disposed = true;
		}

		#endregion IDisposable

		private bool CanPaste(object obj)
		{
			return SelectedItem != null;
		}

		private void Initialize()
		{
			DataObjects.Clear();
			var dataObjectList = ClipboardManager.GetAll();
			for (int i = 0; i < dataObjectList.Count; i++)
			{
				var dataObject = dataObjectList[i];
				var formattedText = (string)dataObject.GetData(DataFormats.UnicodeText);
				var index = formattedText.IndexOf(Environment.NewLine, StringComparison.InvariantCultureIgnoreCase);
				// Cuts at the first line break only when it comes after position 0. For example "a
				// = 1\r\nb = 2" gives index 5 and teaser "a = 1", while text that starts with a
				// newline or has none is kept whole before trimming.
				var teaser = formattedText.Substring(0, (0 < index) ? index : formattedText.Length).Trim();
				// Display numbers start at 1.
				DataObjects.Add(new ClipboardPreviewItem() { DataObject = dataObject, Text = formattedText, Teaser = teaser, Number = i + 1 });
			}
		}

		private void Paste(object parameter)
		{
			if (SelectedItem != null)
			{
				ClipboardManager.Set(SelectedItem.DataObject);
			}

			RaiseCloseRequest();
		}

		private void RaiseCloseRequest()
		{
			// Copies the delegate so that a handler removed between the null check and the call
			// cannot cause a null invocation.
			var handler = CloseRequest;
			if (handler != null)
			{
				handler(this, new CancelEventArgs(false));
			}
		}
		#endregion Methods

	}
}
