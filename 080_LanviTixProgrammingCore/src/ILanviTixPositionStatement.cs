using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// This interface defines the contract for a LANDALIA Sim IPositionStatement based on the LANDALIA proprietary API
	/// and is used on Teach Robot for "NEW ThenStatement" in LANDALIA Sim.
	/// </summary>
	public interface ILanviTixPositionStatement : ILanviTixStatement, IPositionStatement, IInterpolatable, ILanviTixFrameDataStatement
	{
		/// <summary>
		/// Gets kind of motion of the IPositionStatement.
		/// </summary>
		MotionKind MotionKind { get; }
		/// <summary>
		/// Gets the type of motion of the IPositionStatement.
		/// </summary>
		MotionStatementType MotionType { get; }

		/// <summary>
		/// Touch up the position with the current robot position
		/// </summary>
		void TouchUp();

		/// <summary>
		/// Touch up the position with the passed <paramref name="position"/>.
		/// </summary>
		void TouchUp( IPositionFrame position );

		/// <summary>
		/// Gets a value indicating whether a touch up can be done, i.e. it's easy to calculate
		/// the position which point to touch-up.
		/// </summary>
		bool CanTouchUp();

		/// <summary>
		/// Touch up the help point with the current robot position
		/// </summary>
		void TouchUpHelpPoint();

		/// <summary>
		/// Gets a value indicating whether a touch up for help point can be done, i.e. it's easy to calculate
		/// the position which point to touch-up.
		/// </summary>
		bool CanTouchUpHelpPoint();

		/// <summary>
		/// Returns the position value
		/// </summary>
		IPositionFrame GetPoint();

		/// <summary>
		/// Gets expression that is used to define the point in case the point was not defined by
		/// touch-up but with a python expression.
		/// </summary>
		/// <returns>Position expression or <c>null</c> if point is defined by touch-up.</returns>
		string GetPointExpression();

		/// <summary>
		/// Sets an expression that is used as position in KRC code generation, i.e. not a touch-up
		/// position.
		/// </summary>
		/// <param name="expression">The new expression evaluating to a position.</param>
		/// <param name="deleteOldPoint"><c>True</c> to remove the previously defined point.</param>
		void SetPointExpression( string expression, bool deleteOldPoint );

		/// <summary>
		/// Sets the position value and adds it to the program
		/// </summary>
		/// <param name="position">The new position to set</param>
		/// <param name="deleteOldPoint"><c>True</c> to remove the previously defined point.</param>
		void SetPoint( IPositionFrame position, bool deleteOldPoint );

		/// <summary>
		/// Removes the position value and removes it from the program
		/// </summary>
		/// <param name="deleteFromProgram">Whether the position should be deleted from the program too</param>
		void RemovePoint( bool deleteFromProgram );

		/// <summary>
		/// Returns the position value
		/// </summary>
		IPositionFrame GetHelpPoint();

		/// <summary>
		/// Gets expression that is used to define the help point in case the help point was not defined by
		/// touch-up but with a python expression.
		/// </summary>
		/// <returns>Position expression or <c>null</c> if point is defined by touch-up.</returns>
		string GetHelpPointExpression();

		/// <summary>
		/// Sets an expression that is used as position in KRC code generation, i.e. not a touch-up
		/// position.
		/// </summary>
		/// <param name="expression">The new expression evaluating to a position.</param>
		/// <param name="deleteOldPoint"><c>True</c> to remove the previously defined point.</param>
		void SetHelpPointExpression( string expression, bool deleteOldPoint );

		/// <summary>
		/// Sets the position value and adds it to the program
		/// </summary>
		/// <param name="position">The new position to set</param>
		/// <param name="deleteOldPoint"><c>True</c> to remove the previously defined point.</param>
		void SetHelpPoint( IPositionFrame position, bool deleteOldPoint );

		/// <summary>
		/// Sets the custom position value and adds it to the program
		/// </summary>
		/// <param name="position">The new position to set</param>
		/// <param name="deleteOldPoint"><c>True</c> to remove the previously defined point.</param>
		void SetCustomPoint( IPositionFrame position, bool deleteOldPoint );

		/// <summary>
		/// Removes the help position value and removes it from the program
		/// </summary>
		/// <param name="deleteFromProgram">Whether the position should be deleted from the program too</param>
		void RemoveHelpPoint( bool deleteFromProgram );

		/// <summary>
		/// Removes the custom position values and removes them from the program
		/// </summary>
		/// <param name="deleteFromProgram">Whether the position should be deleted from the program too</param>
		void RemoveCustomPoints( bool deleteFromProgram );

		/// <summary>
		/// Removes a specified custom position value and removes it from the program
		/// </summary>
		/// <param name="position">The custom position value that should be removed</param>
		void RemoveCustomPoint( IPositionFrame position);

		/// <summary>
		/// Returns all the custom position values
		/// </summary>
		IEnumerable<IPositionFrame> GetCustomPoints();

		/// <summary>
		/// Gets a value indicating whether this is a cartesian motion.
		/// </summary>
		/// <returns></returns>
		bool IsCartesianMotion();

		/// <summary>
		/// Creates a position value out of the current robot position and sets it to the
		/// PositionStatement.
		/// </summary>
		/// <returns>The new position created.</returns>
		IPositionFrame CreatePointFromCurrentPosition();

		/// <summary>
		/// Creates a position value out of the current robot position and sets it to the
		/// PositionStatement.
		/// </summary>
		/// <param name="name">The name of the new position</param>
		/// <returns>The new position created.</returns>
		IPositionFrame CreatePointFromCurrentPosition( string name );

		/// <summary>
		/// Creates a position value out of the specified (global) robot position and sets it
		/// to the PositionStatement. If <paramref name="frameData"/> is null it creates a new
		/// point out of the current robot position.
		/// </summary>
		/// <param name="frameData">The specified (robot and external mechanism) positions.</param>
		/// <returns>The new position created.</returns>
		IPositionFrame CreatePointFromCurrentPosition( FrameData frameData );

		/// <summary>
		/// Creates a position value out of the specified (global) robot position and sets it
		/// to the PositionStatement. If <paramref name="frameData"/> is null it creates a new
		/// point out of the current robot position.
		/// </summary>
		/// <param name="name">The name of the new position</param>
		/// <param name="frameData">The specified (robot and external mechanism) positions.</param>
		/// <returns>The new position created.</returns>
		IPositionFrame CreatePointFromCurrentPosition( string name, FrameData frameData );

		/// <summary>
		/// Creates help position from current robot position.
		/// </summary>
		/// <param name="name">The name of the new help position</param>
		/// <returns>The new position created.</returns>
		IPositionFrame CreateHelpPointFromCurrentPosition( string name );

		/// <summary>
		/// Creates help position from the specified robot position. If <paramref name="frameData"/>
		/// is null it creates a new point out of the current robot position.
		/// </summary>
		/// <param name="frameData">The specified (robot and external mechanism) positions.</param>
		/// <returns>The new position created.</returns>
		IPositionFrame CreateHelpPointFromCurrentPosition( FrameData frameData );

		/// <summary>
		/// Creates help position from the specified robot position. If <paramref name="frameData"/>
		/// is null it creates a new point out of the current robot position.
		/// </summary>
		/// <param name="name">The name of the new help position</param>
		/// <param name="frameData">The specified (robot and external mechanism) positions.</param>
		/// <returns>The new position created.</returns>
		IPositionFrame CreateHelpPointFromCurrentPosition( string name, FrameData frameData );

		/// <summary>
		/// Creates a help position from the current robot position
		/// </summary>
		/// <returns>The new position created.</returns>
		IPositionFrame CreateHelpPointFromCurrentPosition();

		/// <summary>
		/// Gets a previous position value (as defined in <see cref="MotionKind.SetBaseToFrame"/>
		/// and <see cref="MotionKind.FollowObjectFrame"/>. If the statement is not one of the aforementioned
		/// motion kinds an exception is thrown.
		/// </summary>
		/// <returns>The previous position</returns>
		IPositionFrame GetPreviousMotionPosition();
	}
}
