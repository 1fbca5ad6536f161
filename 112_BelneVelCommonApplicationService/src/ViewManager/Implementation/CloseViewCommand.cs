namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using Syritia.Components;

	/// <summary>
	/// Implementation of command "ViewManager.CloseView": close a view specified by its ID.
	/// </summary>
	public class CloseViewCommand : ViewCommandBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CloseViewCommand"/> class. 
		/// </summary>
		/// <param name="owner">See base class.</param>
		internal CloseViewCommand(ViewManagerImpl owner)
			: base(owner)
		{
			this.OriginalName = "ViewManager.CloseView";
		}

		/// <inheritdoc/>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// A non-string first parameter becomes null through the as-cast, and the name is used
			// untrimmed, unlike in OpenViewCommand.
			string systemName = parameters[0] as string;

			// If the requested view is unknown or cannot be closed, the command is disabled.
			if (!this.owner.IsViewKnown(systemName) || !this.owner.CanCloseView(systemName))
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		/// <inheritdoc/>
		protected override void OnExecute(object context, params object[] parameters)
		{
			string systemName = parameters[0] as string;
			// Only the first parameter is used. Any further parameters are ignored.
			this.owner.CloseView(systemName);
		}
	}
}
