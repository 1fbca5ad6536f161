using System;
using System.ComponentModel;

namespace LanviTix.ProgrammingCore.Tree
{
	/// <summary>
	/// Represents a default implementation of <seealso cref="IAdditionalNodeDescription"/>.
	/// </summary>
	public class AdditionalNodeDescription : IAdditionalNodeDescription
	{
		/// <summary>Marks whether resources have been disposed.</summary>
		protected bool Disposed;

		/// <summary>
		/// May be null; disposing then does nothing but set the flag.
		/// </summary>
		private readonly Action onDispose;

		private string description;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalNodeDescription"/> class.
		/// </summary>
		public AdditionalNodeDescription()
			: this(description: null,
					onDispose: null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalNodeDescription"/> class.
		/// </summary>
		/// <param name="onDispose">Represents an action that should be executed when resources are disposed.</param>
		public AdditionalNodeDescription(System.Action onDispose)
			: this(description: null,
					onDispose: onDispose)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalNodeDescription"/> class.
		/// </summary>
		/// <param name="description">Represents the node description.</param>
		public AdditionalNodeDescription(string description)
			: this(description,
					onDispose: null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalNodeDescription"/> class.
		/// </summary>
		/// <param name="description">Represents the node description.</param>
		/// <param name="onDispose">Represents an action that should be executed when resources are disposed.</param>
		public AdditionalNodeDescription(string description, System.Action onDispose)
		{
			this.description = description;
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
		public string Description
		{
			get => description;
			set
			{
				// object.Equals compares strings by value, so assigning equal text raises no
				// event.
				if (object.Equals(description, value))
				{
					return;
				}

				description = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Description)));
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
			// Unlike the other node helpers there is no DisposeOverride hook; only the callback
			// runs.
			if (!Disposed && disposing)
			{
				onDispose?.Invoke();
			}

			// Set even when disposing is false, so a later explicit Dispose would skip cleanup.
			Disposed = true;
		}
	}
}
