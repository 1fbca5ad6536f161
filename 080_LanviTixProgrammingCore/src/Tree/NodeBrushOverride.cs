using System;
using System.ComponentModel;
using System.Windows.Media;

namespace LanviTix.ProgrammingCore.Tree
{
	/// <summary>
	/// Represents a default implementation of <seealso cref="INodeBrushOverride"/>.
	/// </summary>
	public class NodeBrushOverride : INodeBrushOverride
	{
		/// <summary>Marks whether resources have been disposed.</summary>
		protected bool Disposed;

		/// <summary>
		/// May be null; it is then skipped on dispose.
		/// </summary>
		private readonly Action onDispose;

		private Brush foreground;

		private Brush background;

		private Brush border;

		private Brush selected;

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeBrushOverride"/> class.
		/// </summary>
		public NodeBrushOverride()
			: this(onDispose: null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeBrushOverride"/> class.
		/// </summary>
		/// <param name="onDispose">Represents an action that should be executed when resources are disposed.</param>
		public NodeBrushOverride(System.Action onDispose)
		{
			this.onDispose = onDispose;
		}

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <inheritdoc/>
		public Brush Foreground
		{
			get => foreground;
			set
			{
				// Brushes are compared by reference, so a new brush with the same colour still
				// raises PropertyChanged.
				if (foreground == value)
				{
					return;
				}

				foreground = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Foreground)));
			}
		}

		/// <inheritdoc/>
		public Brush Background
		{
			get => background;
			set
			{
				if (background == value)
				{
					return;
				}

				background = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Background)));
			}
		}

		/// <inheritdoc/>
		public Brush Border
		{
			get => border;
			set
			{
				if (border == value)
				{
					return;
				}

				border = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Border)));
			}
		}

		/// <inheritdoc/>
		public Brush Selected
		{
			get => selected;
			set
			{
				if (selected == value)
				{
					return;
				}

				selected = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
			}
		}

		/// <inheritdoc/>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gives implementations the opportunity to implement cleanup depending on
		/// whether they are called explicitly (<paramref name="disposing"/> <c>true</c>) or
		/// implicitly (by finalizer).
		/// </summary>
		/// <param name="disposing"><c>True</c> if called explicitly.</param>
		protected virtual void Dispose(bool disposing)
		{
			// DisposeOverride runs before the onDispose callback, so subclass cleanup comes first.
			if (!Disposed && disposing)
			{
				DisposeOverride();
				onDispose?.Invoke();
			}

			Disposed = true;
		}

		/// <summary>
		/// Allows subclasses to override <see cref="Dispose(bool)"/> without implementing
		/// pattern.
		/// </summary>
		protected virtual void DisposeOverride()
		{
		}
	}
}
