using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace BelneVel.Editors.Common
{
	/// <summary>
	/// Interaction logic for EditorContainer.xaml
	/// </summary>
	public partial class EditorContainer : UserControl, INotifyPropertyChanged, IDisposable
	{
		private bool disposed;
		private TitleMode titleMode;

		/// <summary>
		/// A null editor leaves the centre cell empty and Editor null, and members such as
		/// IsModified, Title and NotifyContentPersistent assume Editor is set.
		/// </summary>
		public EditorContainer(LandaliaTextEditor editor)
		{
			// By default the editor is dropped on unload; set this to false before unloading to
			// move the editor into another container.
			DestroyEditorOnUnload = true;
			InitializeComponent();

			if (editor != null)
			{
				Editor = editor;
				editorGrid.Children.Add(editor);
			}

			Unloaded += OnContainerUnloaded;
			Loaded += OnContainerLoaded;
		}

		/// <summary>
		/// Handlers are forwarded to the current Editor, and adding one with no Editor is silently
		/// ignored. Removing a handler also clears Editor.
		/// </summary>
		public event EventHandler IsModifiedChanged
		{
			add
			{
				if (Editor != null)
				{
					Editor.IsModifiedChanged += value;
				}
			}
			remove
			{
				if (Editor != null)
				{
					Editor.IsModifiedChanged -= value;
					Editor = null;
				}
			}
		}

		#region Implementation of IDisposable
		/// <summary>
		/// Runs only once. Side panel children that implement IDisposable are disposed before the
		/// editor, and every exception is swallowed, so Dispose never throws.
		/// </summary>
		public void Dispose()
		{
			if (disposed == true)
			{
				return;
			}

			disposed = true;

			try
			{
				Dispose(leftPanel);
				Dispose(topPanel);
				Dispose(rightPanel);
				Dispose(bottomPanel);

				if (Editor != null)
				{
					Editor.Dispose();
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Event Implementation of INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Only use this property, if you need to call not overwritable stuff on the TextEditor.
		/// Please handle with care! Changing properties, will not automatically update the eye
		/// candy.
		/// </summary>
		public LandaliaTextEditor Editor { get; set; }

		/// <summary>
		/// Indicates, whether the Editor should be disposed, if the EditorContainer gets unloaded
		/// or not. This is to enable to remove an editor and reuse it in another EditorContainer.
		/// </summary>
		public bool DestroyEditorOnUnload { get; set; }

		/// <summary>
		/// Reports if the contents of this <see cref="LandaliaTextEditor"/> have been modified.
		/// </summary>
		public bool IsModified
		{
			get { return Editor.IsModified; }
		}

		/// <summary>
		/// Returns the titel of a editor-container depending on <see cref="TitleMode"/>
		/// </summary>
		public string Title
		{
			get
			{
				// Only FileName mode strips the directory, so C:\r1\a.src gives a.src; FilePath
				// and every other mode return the full path.
				switch (TitleMode)
				{
				case TitleMode.FilePath:
					return Editor.FilePath;

				case TitleMode.FileName:
					return Path.GetFileName(Editor.FilePath);
				}

				return Editor.FilePath;
			}
		}

		/// <summary>
		/// Gets/Sets how a <see cref="EditorContainer"/> should be displayed.
		/// </summary>
		public TitleMode TitleMode
		{
			get
			{
				return titleMode;
			}
			set
			{
				// Equal values raise no notification. Title depends on TitleMode, so both names
				// are raised.
				if (titleMode == value)
				{
					return;
				}

				titleMode = value;

				RaisePropertyChanged("TitleMode");
				RaisePropertyChanged("Title");
			}
		}

		/// <summary>
		/// Adds a <see cref="FrameworkElement"/> on the spezified <see cref="Dock"/>-position.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If the specified <see cref="Dock"/>-position is invalid.
		/// </exception>
		public void Add(FrameworkElement element, Dock dock)
		{
			// Top and Bottom span all three columns, and Left and Right sit beside the editor row.
			// Values outside the four sides throw.
			switch (dock)
			{
			case Dock.Left:
				leftPanel.Children.Add(element);
				return;

			case Dock.Top:
				topPanel.Children.Add(element);
				return;

			case Dock.Right:
				rightPanel.Children.Add(element);
				return;

			case Dock.Bottom:
				bottomPanel.Children.Add(element);
				return;
			}

			throw new ArgumentOutOfRangeException("dock");
		}

		/// <summary>
		/// Do not call this method to save changes to the text document.
		/// </summary>
		public void NotifyContentPersistent()
		{
			Editor.NotifyContentPersistent();
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new EditorContainerAutomationPeer(this);
		}

		/// <summary>
		/// Is invoked if a property gets changed to notify the UI.
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// A null panel is skipped, and failures while disposing children are swallowed.
		/// </summary>
		private void Dispose(DockPanel dockPanel)
		{
			try
			{
				if (dockPanel == null)
				{
					return;
				}

				foreach (var disposable in dockPanel.Children.OfType<IDisposable>())
				{
					disposable.Dispose();
				}
			}
			catch
			{
			}
		}

		private void OnContainerLoaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Unsubscribing first makes this run only once. Panels are emptied and Editor is dropped,
		/// but the editor itself is not disposed here.
		/// </summary>
		private void OnContainerUnloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			// destroy all views connected to container
			if (DestroyEditorOnUnload)
			{
				Unloaded -= OnContainerUnloaded;

				leftPanel.Children.Clear();
				topPanel.Children.Clear();
				rightPanel.Children.Clear();
				bottomPanel.Children.Clear();

				Editor = null;
			}
		}
	}
}
