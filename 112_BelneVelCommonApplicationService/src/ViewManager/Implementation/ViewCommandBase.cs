namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using System;
	using Syritia.Components;
	using BelneVel.Common.ApplicationServices.Commands;

	/// <summary>
	/// Base class of all commands on the display manager.
	/// </summary>
	public abstract class ViewCommandBase : Command, ICheckableCommand
	{
		protected ViewManagerImpl owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewCommandBase"/> class.
		/// </summary>
		/// <param name="owner">The display manager that owns this command.</param>
		protected ViewCommandBase(ViewManagerImpl owner)
		{
			// Kept for the subclasses, which route every state check and every execution through
			// this owner.
			this.owner = owner;
		}

		/// <summary>
		/// Checks the validity of the command call arguments.
		/// </summary>
		/// <param name="context">See base class.</param>
		/// <param name="parameters">
		/// Parameter[0] is the System.Name of the view to be opened and must be known.
		/// </param>
		public void Check(object context, object[] parameters)
		{
			// A direct cast, so a non-string first parameter throws InvalidCastException here. The
			// commands' own as-casts turn the same input into null instead.
			string systemName = (string)parameters[0];

			if (!this.owner.IsViewKnown(systemName))
			{
				throw new ArgumentException(string.Format("The view \"{0}\" is not known in command \"{1}\".", systemName, this.OriginalName));
			}
		}
	}
}
