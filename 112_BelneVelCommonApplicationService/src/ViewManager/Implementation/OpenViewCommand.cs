namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using Syritia.Components;

	/// <summary>
	/// Implementation of command "ViewManager.OpenView": open a view specified by its ID.
	/// </summary>
	public class OpenViewCommand : ViewCommandBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OpenViewCommand"/> class.
		/// </summary>
		/// <param name="owner">See base class.</param>
		internal OpenViewCommand(ViewManagerImpl owner)
			: base(owner)
		{
			this.OriginalName = "ViewManager.OpenView";
		}

		/// <inheritdoc/>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			string systemName = parameters[0] as string;

			// Trimmed so that " Foo " and "Foo" address the same view. OnExecute trims the same
			// way, so the state check and the execution agree.
			systemName = systemName.Trim();

			// If the requested view is unknown or cannot be opened, the command is disabled.
			if (!this.owner.IsViewKnown(systemName) || !this.owner.CanOpenView(systemName))
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		/// <inheritdoc/>
		protected override void OnExecute(object context, params object[] parameters)
		{
			string systemName = parameters[0] as string;
			systemName = systemName.Trim();
			// An optional second parameter is passed on as the view model. Without it, null is
			// passed.
			object viewModel = parameters.Length > 1 ? parameters[1] : null;
			this.owner.OpenView(systemName, viewModel);
		}
	}
}
