using BelneVel.KRCModel.Messages;
using System;

namespace BelneVel.KRCModel.Robot.Variables {
	/// <summary>
	/// Arguments of the event SetInfoAnswer.
	/// </summary>
	public class SetInfoAnswerArgs : EventArgs {
		#region Constructors

		/// <summary>
		/// Creates a <see cref="SetInfoAnswerArgs"/> object with <paramref name="value"/> the 
		/// value returned by the robot software KCP and <paramref name="variableName"/> the name
		/// of the variable to set.
		/// </summary>
		public SetInfoAnswerArgs(string value, string variableName) {
			// Success case: Exception stays null, which lets handlers tell success from failure.
			this.Value = value;
			this.Name = variableName;
			this.Exception = null;
		}

		/// <summary>
		/// Creates a <see cref="SetInfoAnswerArgs"/> object with <paramref name="ex"/> an exception
		/// thrown by the robot and <paramref name="variableName"/> the name
		/// of the variable to set.
		/// </summary>
		public SetInfoAnswerArgs(KRCException ex, string variableName) {
			// Failure case: Value is null and Exception carries the controller error.
			this.Value = null;
			this.Name = variableName;
			this.Exception = ex;
		}

		#endregion Constructors

		#region Fields Internal

		/// <summary>
		/// Error from KCP.
		/// </summary>
		public readonly KRCException Exception;

		/// <summary>
		/// Name of variable.
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// Value for variable.
		/// </summary>
		public readonly string Value;

		#endregion Fields Internal
	} // SetInfoAnswerArgs
} // namespace BelneVel.KRCModel.Robot.Variables
