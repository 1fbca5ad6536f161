using System;
using System.ComponentModel;
using System.Windows;

namespace LanviTix.ProgrammingCore.Tree
{
	/// <summary>
	/// Represents a default implementation of <seealso cref="IAdditionalNodeContent"/>.
	/// </summary>
	public class AdditionalNodeContent : IAdditionalNodeContent
	{
		/// <summary>Marks whether resources have been disposed.</summary>
		protected bool Disposed;

		/// <summary>
		/// May be null; it is then simply skipped on dispose.
		/// </summary>
		private readonly Action onDispose;

		private object value;

		private DataTemplate dataTemplate;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalNodeContent"/> class.
		/// </summary>
		public AdditionalNodeContent()
			: this(onDispose: null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalNodeContent"/> class.
		/// </summary>
		/// <param name="onDispose">Represents an action that should be executed when resources are disposed.</param>
		public AdditionalNodeContent(System.Action onDispose)
		{
			this.onDispose = onDispose;
		}

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <inheritdoc/>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <inheritdoc/>
		public object Value
		{
			get => value;
			set
			{
				// Equal values raise no PropertyChanged, so bound views do not refresh for
				// nothing.
				if (object.Equals(this.value, value))
				{
					return;
				}

				this.value = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
			}
		}

		/// <inheritdoc/>
		public DataTemplate DataTemplate
		{
			get => dataTemplate;
			set
			{
				// Template equality uses object.Equals, so setting the same template again raises
				// no event.
				if (object.Equals(dataTemplate, value))
				{
					return;
				}

				dataTemplate = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DataTemplate)));
			}
		}

		/// <summary>
		/// Gives implementations the opportunity to implement cleanup depending on
		/// whether they are called explicitly (<paramref name="disposing"/> <c>true</c>) or
		/// implicitly (by finalizer).
		/// </summary>
		/// <param name="disposing"><c>True</c> if called explicitly.</param>
		protected virtual void Dispose(bool disposing)
		{
			// DisposeOverride runs before the onDispose callback, so subclass cleanup finishes
			// before the owner is told.
			if (!Disposed && disposing)
			{
				DisposeOverride();
				onDispose?.Invoke();
			}

			// Set even when disposing is false, so a later explicit Dispose would skip cleanup.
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
