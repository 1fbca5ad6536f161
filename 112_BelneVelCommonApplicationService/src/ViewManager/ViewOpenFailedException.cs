namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;
	using System.Runtime.Serialization;
	using BelneVel.Common.ViewModel;

	/// <summary>
	/// Exceptions thrown if opening a view failed.
	/// </summary>
	public class ViewOpenFailedException : Exception
	{
		/// <summary>
		/// Gets the view model for which the view has been shown.
		/// </summary>
		public IViewModel ViewModel { get; private set; }

		/// <summary>
		/// Gets the view configuration.
		/// </summary>
		public IViewConfiguration ViewConfig { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewOpenFailedException"/> class.
		/// </summary>
		public ViewOpenFailedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewOpenFailedException"/> class.
		/// </summary>
		/// <param name="message">The error message which describes the exception</param>
		public ViewOpenFailedException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewOpenFailedException"/> class.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The streaming context</param>
		protected ViewOpenFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewOpenFailedException"/> class.
		/// </summary>
		/// <param name="message">The error message which describes the exception</param>
		/// <param name="innerException">The inner exception which lead to this exception.</param>
		public ViewOpenFailedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewOpenFailedException"/> class.
		/// </summary>
		/// <param name="viewModel">View model for which the view has been shown</param>
		/// <param name="viewConfig">The view configuration.</param>
		/// <param name="message">The error message which describes the exception</param>
		/// <param name="innerException">The inner exception which lead to this exception.</param>
		public ViewOpenFailedException(IViewModel viewModel, IViewConfiguration viewConfig, string message, Exception innerException)
			: base(message, innerException)
		{
			// Only this constructor fills ViewModel and ViewConfig. Every other constructor,
			// including the serialization constructor, leaves both null, so handlers must check
			// them before use. Neither argument is checked here, so either may also be null.
			this.ViewModel = viewModel;
			this.ViewConfig = viewConfig;
		}
	}
}
