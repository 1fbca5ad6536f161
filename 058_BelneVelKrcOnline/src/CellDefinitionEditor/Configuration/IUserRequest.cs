namespace BelneVel.KrcOnline.CellDefinitionEditor.Configuration
{
    using System.Collections.Generic;

    /// <summary>
	/// Asks the user to confirm changes of the cell definition.
	/// </summary>
	public interface IUserRequest
	{
        /// <summary>
        /// Removes the controller from cell, if user not hide the message.
        /// </summary>
        bool RemoveControllerFromCell( string controllerName, string cellName );

		/// <summary>
		/// Deletes the cell.
		/// </summary>
		bool ShouldCellBeDeleted( string cellName );

		/// <summary>
		/// Moves the controller to cell.
		/// </summary>
		bool ShouldControllersBeMovedToCell( string cellName,
			IEnumerable<string> selction );

        /// <summary>
        /// Deletes the selection.
        /// </summary> 
        bool ShouldSelectionBeDeleted();
	}
}
