namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using Syritia.Components;

	/// <summary>
	/// Implementation of command "ViewManager.ToggleView": open a view if it is closed, close it if it is opened.
	/// </summary>
	public class ToggleViewCommand : ViewCommandBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ToggleViewCommand"/> class.
		/// </summary>
		/// <param name="owner">See base class.</param>
		internal ToggleViewCommand(ViewManagerImpl owner)
			: base(owner)
		{
			this.OriginalName = "ViewManager.ToggleView";
		}

		/// <inheritdoc/>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// The name is used as given, without trimming, both here and in OnExecute.
			string systemName = parameters[0] as string;

			// If the requested view is unknown or cannot be toggled, the command is disabled.
			if (!this.owner.IsViewKnown(systemName) || !this.owner.CanToggleView(systemName))
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		/// <inheritdoc/>
		protected override void OnExecute(object context, params object[] parameters)
		{
			string systemName = parameters[0] as string;
			// As for opening, a second parameter is passed on as the view model, and null is
			// passed when it is absent.
			object viewModel = parameters.Length > 1 ? parameters[1] : null;
			this.owner.ToggleView(systemName, viewModel);
		}
	}
}
