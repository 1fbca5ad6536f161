using System.Windows;
using AFApplicationCore = BelneVel.AFApplicationCore.TheApplication;
using Resources = BelneVel.KrcOnline.Properties.Resources;
using View = BelneVel.KrcOnline.CellDefinitionEditor.View;

namespace BelneVel.KrcOnline.CellDefinitionEditor.Configuration
{
    using System.Collections.Generic;
    using BelneVel.KrcOnline.CellDefinitionEditor.ViewModel;
    using Syritia.Components;

    /// <summary>
	/// Asks the user to confirm changes on the online cell definition page.
	/// </summary>
	public class UserRequest : IUserRequest
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UserRequest"/> class.
		/// </summary>
		/// <param name="configurationService">The configuration service.</param>
		public UserRequest(ISyritiaConfigurationService configurationService)
		{
			this.ConfigurationService = configurationService;
		}

		#endregion constructors

		#region properties

		/// <summary>
		/// Gets or sets the configuration service.
		/// </summary>
		/// <value>The configuration service.</value>
		public ISyritiaConfigurationService ConfigurationService { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the controller is being removed from cell.
        /// </summary> 
        public bool RemoveControllerFromCell( string controllerName, string cellName )
        {
            // The configuration is read on every call, so a flag saved by an earlier dialog takes
            // effect at once.
            OnlineCellDefinitionConfiguration config = this.GetConfiguration();

			// Suppression means the request is always confirmed, never cancelled.
			if( config.SuppressRemoveControllerFromCellMessage )
			{
				return true;
			}

            bool hideMessage;
            bool success = this.ShowDialog(
                Resources.RemoveDevice,
                string.Format(
                    Resources.AskRemoveDevice,
                    controllerName,
                    cellName ), null,
                    out hideMessage);

            // The flag is saved even when the user cancelled, so every later request of this kind
            // is confirmed without asking.
            if( hideMessage )
            {
                config.SuppressRemoveControllerFromCellMessage = true;
				// This writes the whole object, so the other flags are stored as they were read.
				this.ConfigurationService.WriteConfiguration(
					OnlineCellDefinitionConfiguration.SectionName,
					config);
            }

            return success;
        }

		/// <summary>
		/// Gets or sets a value indicating whether the cell is being deleted.
		/// </summary> 
		public bool ShouldCellBeDeleted( string cellName )
		{
            OnlineCellDefinitionConfiguration config = this.GetConfiguration();

			if( config.SuppressDeleteCellMessage )
			{
				return true;
			}

            bool hideMessage;
			bool success = this.ShowDialog(
				Resources.DeleteCell,
				string.Format(
					Resources.AskDeleteCell,
					cellName ), null,
					out hideMessage );

			if( hideMessage )
			{
				config.SuppressDeleteCellMessage = true;
				this.ConfigurationService.WriteConfiguration(
					OnlineCellDefinitionConfiguration.SectionName,
					config );
			}

			return success;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the controller is being moved to cell.
		/// </summary> 
		public bool ShouldControllersBeMovedToCell( string cellName,
            IEnumerable<string> selection )
		{
            OnlineCellDefinitionConfiguration config = this.GetConfiguration();

			if( config.SuppressMoveControllerToCellMessage )
			{
				return true;
			}

            bool hideMessage;
            // Only this dialog passes a selection list; the others pass null.
            bool success = this.ShowDialog(
				Resources.MoveControllerToCell,
				string.Format(
					Resources.MoveControllerToCellQuestion,
					cellName ), 
				selection,
                out hideMessage);

			if( hideMessage )
			{
				config.SuppressMoveControllerToCellMessage = true;
				this.ConfigurationService.WriteConfiguration(
					OnlineCellDefinitionConfiguration.SectionName,
					config );
			}

			return success;
		}

        /// <summary>
        /// Gets or sets a value indicating whether selected items should be deleted
        /// </summary> 
        public bool ShouldSelectionBeDeleted()
        {
            OnlineCellDefinitionConfiguration config = this.GetConfiguration();

            if( config.SuppressDeleteSelectionMessage )
            {
                return true;
            }

            bool hideMessage;
            bool success = this.ShowDialog(
                Resources.DeleteSelection,
                Resources.DeleteSelectionQuestion,
                null,
                out hideMessage );

            if( hideMessage )
            {
                config.SuppressDeleteSelectionMessage = true;
                this.ConfigurationService.WriteConfiguration(
                    OnlineCellDefinitionConfiguration.SectionName,
                    config );
            }

            return success;
        }

		#endregion properties

		#region methods

		/// <summary>
		/// Gets the configuration.
		/// </summary>
		/// <returns>The stored configuration or a new one.</returns>
		private OnlineCellDefinitionConfiguration GetConfiguration()
		{
			// A missing section gives null and so the defaults, with all flags false and every
			// dialog shown. A section holding another type makes the cast throw.
			var returnValue =
				( OnlineCellDefinitionConfiguration ) this.ConfigurationService.ReadConfiguration(
						OnlineCellDefinitionConfiguration.SectionName );

			if( returnValue == null )
			{
				returnValue = new OnlineCellDefinitionConfiguration();
			}

			return returnValue;
		}

        /// <summary>
        /// Shows the dialog with two buttons (ok and cancel). 
        /// </summary>
        /// <returns><c>true</c> if the user confirmed the dialog.</returns>
        private bool ShowDialog(
            string header, string text, IEnumerable<string> selection, 
            out bool hideMessage )
        {
            var viewModel = new AskDialogViewModel( header, text, selection );
            var askdialog = new View.AskDialog ( viewModel );
            var dialogResult = BelneVel.AFApplicationCore.TheApplication.ShowWpfDialog ( askdialog );
            // The check box is read after the dialog closes, whichever button was used.
            hideMessage = viewModel.HideMessage;
            // A null result from closing the window counts as cancel.
            return dialogResult == true;
        }
		#endregion methods
    }
}
