using LanviTix.Programming.Statements;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Statements
{
	/// <summary>
	/// The calls of the statements' initialization and point helpers by the parameter names the technology
	/// statements use (kind, template, position, releaseExisting, isJointsPosition, resolveDefaults); each
	/// hands on to the member it names.
	/// </summary>
	internal static class StatementInitializeExtensions
	{
		/// <summary>Initializes an expert motion of the type and kind with the default form values.</summary>
		public static void Initialize(this MotionStatement statement, MotionStatementType motionType, MotionKind kind)
		{
			statement.Initialize(motionType, kind);
		}

		/// <summary>Initializes an expert motion from the frame data and point of another motion (the template).</summary>
		public static void Initialize(this MotionStatement statement, MotionStatementType motionType, MotionKind kind, FrameData template, IPositionFrame position)
		{
			statement.Initialize(motionType, kind, template, position);
		}

		/// <summary>Initializes an inline form motion from an expert motion (the template).</summary>
		public static void Initialize(this InlineFormMotionStatement statement, MotionStatementType motionType, MotionKind kind, MotionStatement template)
		{
			statement.Initialize(motionType, kind, template);
		}

		/// <summary>Removes the statement's point; with <paramref name="releaseExisting"/> false the point stays in the program.</summary>
		public static void RemovePoint(this LanviTixPositionStatement statement, bool releaseExisting)
		{
			statement.RemovePoint(releaseExisting);
		}

		public static void SetIsJointsPosition(this IPositionFrame positionFrame, bool isJointsPosition)
		{
			PositionExtensions.SetIsJointsPosition(positionFrame, isJointsPosition);
		}

		/// <summary>The frame data of the position; with <paramref name="resolveDefaults"/> its frame data statement is asked first.</summary>
		public static bool TryGetFrameDataInfo(this IPositionFrame positionFrame, bool resolveDefaults, out FrameData frameData)
		{
			return PositionExtensions.TryGetFrameDataInfo(positionFrame, resolveDefaults, out frameData);
		}
	}
}
