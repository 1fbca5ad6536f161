namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    /// The interface for the messages of movement base.
    /// </summary>
	public interface IMessageHelper
	{
		#region MessageHelper.PointQuestionResult DialogAskHelpTargetPoint()

		/// <summary>
		/// Displays a message box asking the user which points he wants to touch up:
		/// The help point, the target point or both.
		/// </summary>
		/// <returns>The answer that was selected by the user.</returns>
		MessageHelper.PointQuestionResult DialogAskForHelpOrTargetPoint();
		#endregion

		#region MessageBoxButtons DlgYouAreSureTouchUpPoint(int lineNumber);

		/// <summary>
		/// Shows the dialog You are sure touch up point.
		/// </summary>
		/// <param name="lineNumber">The line number.</param>
		/// <returns>the result.</returns>
		MessageBoxButtons DlgYouAreSureTouchUpPoint(int lineNumber);
		#endregion

		#region void MsgBaseDataInvalid(int baseNum)

		/// <summary>
		/// Shows the message base data invalid.
		/// </summary>
		/// <param name="baseNum">The base number.</param>
		void MsgBaseDataInvalid(int baseNum);
		#endregion

		#region void MsgErrorRobotNotCalibrated()

		/// <summary>
		/// Shows the error message that the robot is not calibrated.
		/// </summary>
		void MsgErrorRobotNotCalibrated();
		#endregion

		#region void MsgErrorRobotOverSoftwareLimit()

		/// <summary>
		/// Shows the error message "Robot position over software limit"
		/// </summary>
		void MsgErrorRobotOverSoftwareLimit();
		#endregion

		#region void MsgErrorRobotOverSoftwareLimitAsync()

		/// <summary>
		/// Shows the error message "Robot position over software limit" async.
		/// </summary>
		void MsgErrorRobotOverSoftwareLimitAsync();
		#endregion

		#region void MsgErrorUserNotAllowedToTouchUp()

		/// <summary>
		/// Shows the message user not allowed to touchup.
		/// </summary>
		void MsgErrorUserNotAllowedToTouchUp();
		#endregion

		#region void MsgFaultTouchUpA1()

		/// <summary>
		/// Shows the error msg fault touchup A1.
		/// </summary>
		void MsgFaultTouchUpA1();
		#endregion

		#region void MsgFaultTouchUpA5()

		/// <summary>
		/// Shows the error msg fault touchup A5.
		/// </summary>
		void MsgFaultTouchUpA5();
		#endregion

		#region void MsgInternalError()

		/// <summary>
		/// Shows the message that an Internal error occurred.
		/// </summary>
		void MsgInternalError();
		#endregion

		#region void MsgLimitOfBaseCorrIsExceeded()

		/// <summary>
		/// Shows the Limit of base correction is exceeded message.
		/// </summary>
		void MsgLimitOfBaseCorrIsExceeded();
		#endregion

		#region void MsgLimitOfToolCorrIsExceeded()

		/// <summary>
		/// Shows the message limit of tool correction is exceeded.
		/// </summary>
		void MsgLimitOfToolCorrIsExceeded();
		#endregion

		#region void MsgMissingData(string message)

		/// <summary>
		/// Shows the message missing data which indicates a missing parameter.
		/// </summary>
		/// <param name="message">the missing parameter name.</param>
		void MsgMissingData(string message);
		#endregion

		#region void MsgNewPointTouched(string pointName)

		/// <summary>
		/// Shows a message that a new point has been touched up.
		/// </summary>
		/// <param name="pointName">Name of the point.</param>
		void MsgNewPointTouched(string pointName);
		#endregion

		#region void MsgPointTouched(string pointName)

		/// <summary>
		/// Shows a message that a point has been touched up.
		/// </summary>
		/// <param name="pointName">Name of the point.</param>
		void MsgPointTouched(string pointName);
		#endregion

		#region void MsgToolDataInvalid(int toolNum)

		/// <summary>
		/// Shows the info msg that tool data is invalid.
		/// </summary>
		/// <param name="toolNum">The tool number.</param>
		void MsgToolDataInvalid(int toolNum);
		#endregion

		#region void ServoGunConfigurationNotFound()

		/// <summary>
		/// Shows the ServoGunConfigurationNotFound message with the name of the configuration
		/// variables which is not contained in tool_xyz.dat
		/// </summary>
		/// <param name="wrongName">The name of the variable which is missing.</param>
		void ServoGunConfigurationNotFound(string wrongName);

		/// <summary>
		/// Shows the old servo gun (60) command warning.
		/// </summary>
		void OldServoGunCommandFound();

		/// <summary>
		/// Shows a error message that no config file is defined.
		/// </summary>
		void NoServoGunConfigurationFound();

		/// <summary>
		/// Shows a message if the servogun hasn't been configured yet.
		/// </summary>
		void ProgrammedServoGunNotExists();

		/// <summary>
		/// Shows a error message if no servogun is configured in the setup of basic system.
		/// </summary>
		void NoServoGunConfigured();
		#endregion

		#region void MsgTouchUpCIRAuxiliaryPointFirst()

		/// <summary>
		/// Shows the message CIR correction point has to be touched up before the end point.
		/// </summary>
		void MsgTouchUpCIRAuxiliaryPointFirst();
		#endregion

		#region void MsgWrongConfiguration(string message)

		/// <summary>
		/// Shows the message wrong HMI configuration which indicates a wrong HMI configuration.
		/// </summary>
		/// <param name="message">The missing or wrong configuration name.</param>
		void MsgWrongConfiguration(string message);
		#endregion

		#region MessageBoxButtons DlgBsSwitchPointValueInvalid()

		/// <summary>
		/// Shows the message, that the switch point value in the ANAKST_P command does not match
		/// that of the leading movement command or that there is no leading movement command.
		/// </summary>
		/// <returns>Response from the user</returns>
		MessageBoxButtons DlgBsSwitchPointValueInvalid();
		#endregion

		#region MessageBoxButtons DlgBsSwitchPointValuePtpInvalid(object[] messageParameter)

		/// <summary>
		/// Shows the message, that the switch point value in the ANAKST_P command does not match
		/// that of the leading movement command on PTP's
		/// </summary>
		/// <param name="messageParameter">Old and current BS value</param>
		/// <returns>Response from the user</returns>
		MessageBoxButtons DlgBsSwitchPointValuePtpInvalid(object[] messageParameter);
		#endregion

		#region MessageBoxButtons DlgBsSwitchPointValueVeInvalid(string messageParameter)

		/// <summary>
		/// Shows the message, that the switch point value in the SERVO-GUN command does not match
		/// that of the leading movement command, if the relativeValueBase is not 0.
		/// </summary>
		/// <param name="messageParameter">Current BS value</param>
		/// <returns>Response from the user</returns>
		MessageBoxButtons DlgBsSwitchPointValueVeInvalid(string messageParameter);
		#endregion

		#region MessageBoxButtons DlgAnaVpropDelayOptionWithVeNotNullInvalid(string messageParameter)

		/// <summary>
		/// Shows message that VE>0 and option "delayed first value" controlled by the start of the weld process is a non-valid combination.
		/// </summary>
		/// <param name="messageParameter">Current BS value</param>
		/// <returns>Response from the user</returns>
		MessageBoxButtons DlgAnaVpropDelayOptionWithVeNotNullInvalid(string messageParameter);
		#endregion

		#region MessageBoxButtons DlgAnaVpropDelayWithVeNotNullAndInvalidBS(string messageParameter)

		/// <summary>
		/// Shows message that VE>0 is a non-valid combination before a motion block with invalid BS.
		/// </summary>
		/// <param name="messageParameter">Current BS value</param>
		/// <returns>Response from the user</returns>
		MessageBoxButtons DlgAnaVpropDelayWithVeNotNullAndInvalidBS(string messageParameter);
		#endregion

		#region MessageBoxButtons DlgDeleteDefault()

		/// <summary>
		/// Shows a dialog if the default line has been deleted.
		/// </summary>
		/// <returns>Response from the user.</returns>
		MessageBoxButtons DlgDeleteDefault();
		#endregion

		#region MessageBoxButtons DlgDeleteDefaultMarked()

		/// <summary>
		/// Shows a dialog if the marked default line has been deleted.
		/// </summary>
		/// <returns>Response from the user.</returns>
		MessageBoxButtons DlgDeleteDefaultMarked();
		#endregion
	}
}
