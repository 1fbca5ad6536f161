namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;
	using BelneVel.Common.ResourceAccess;

	/// <summary>
	/// Thrown by a view model that refuses the connection of a view; the message is shown to the user.
	/// </summary>
	public class ConnectionRefusedException : Exception
	{
		public ConnectionRefusedException(string message, IResourceAccessor resolver)
			: base(message)
		{
			this.Resolver = resolver;
		}

		/// <summary>
		/// Gets the resources of the refusing view model (used for the view caption), or null.
		/// </summary>
		public IResourceAccessor Resolver { get; private set; }
	}
}
