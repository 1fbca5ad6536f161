namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    /// <summary>
    /// The interface for obtaining conditions of Folds complementary in Inlineforms respectively
    /// the corresponding logic.
    /// </summary>
    public interface IInlineformFoldInfo
    {
		#region Properties

		/// <summary>
		/// Gets a value indicating whether TheFB command is allowed here.
		/// </summary>
		bool IsFBAllowed { get; }

		/// <summary>
		/// Gets a value indicating whether IBGN after UP cannot be the first ObjektSPS in a Schrittanweisung.
		/// </summary>
		bool IsIbgnAndUpAllowed { get; }

		/// <summary>
		/// Gets a value indicating whether UP after IBGN cannot be the first ObjektSPS in a Schrittanweisung.
		/// </summary>
		bool IsUpAndIbgnAllowed { get; }

		/// <summary>
		/// Returns wether the IBGN after CYCUPmain cannot be the first ObjektSPS in a Schrittanweisung
		/// </summary>
		/// <param name="expression">The expression to parse</param>
		/// <returns>if the IBGN is allowed</returns>
		bool IsIbgnAndCycUpAllowed(string expression = null);

		/// <summary>
		/// Gets a value indicating whether this instance is SPS in folge or UP.
		/// </summary>
		bool IsFoldInFolgeOrUp { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is folge.
		/// </summary>
		bool IsFoldInFolge { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is SPS In Folge and CursorIndex is before
		/// StartFoldLine.
		/// </summary>
		bool IsCursorBeforeFolgeStart { get; }

		/// <summary>
		/// Gets a value indicating whether the SPS CursorIndex is between SPS begin und SPS end Fold.
		/// </summary>
		bool IsCursorOnEndFold { get; }

		/// <summary>
		/// Gets a value indicating whether the SPS CursorIndex is on Hidden Fold.
		/// </summary>
		bool IsCursorOnHiddenFold { get; }

		/// <summary>
		/// Gets a value indicating whether the the CursorIndex is on movement fold line.
		/// </summary>
		bool IsCurrentFoldMovementFold { get; }

		/// <summary>
		/// Gets a value indicating whether the the SPS cursormove is allowed here, before SPS begin Fold.
		/// </summary>
		bool IsSPSBeforeMakroBegin { get; }

		/// <summary>
		/// Gets a value indicating whether the SPS in Hidden Fold.
		/// </summary>
		bool IsSPSInMakroAfterHiddenFold { get; }

		/// <summary>
		/// Gets a value indicating whether the sps is the last element in the actual step fold.
		/// </summary>
		bool IsSPSLastElementInStep { get; }

		/// <summary>
		/// Gets a value indicating whether the SPS before a first trigger on stepfold.
		/// </summary>
		bool IsSPSBeforeFirstTrigger { get; }

		/// <summary>
		/// Gets a value indicating whether the sequence point trigger active in the sps fold is
		/// allowed on the empty line before first trigger in the fold.
		/// </summary>
		bool IsSPSInMakroTriggerOnEmptyLineAllowed { get; }

		/// <summary>
		/// Gets a value indicating whether the CommandWeav is allowed here.
		/// </summary>
		bool IsWeaveAllowed { get; }

		/// <summary>
		/// Gets a value indicating whether WEAV must not be immediately after SERVOGUN.
		/// </summary>
		bool IsServoGunWithWeavAllowed { get; }

		/// <summary>
		/// Gets a value indicating whether OFF_PAL must not be immediately after SERVOGUN.
		/// </summary>
		bool IsServoGunWithBsAllowed { get; }

		/// <summary>
		/// Gets a value indicating whether the logic type ZASG is allowed before or after the fold
		/// specified in the parameter being edited.
		/// </summary>
		bool IsBsAllowed { get; }

		/// <summary>
		/// Gets a value indicating whether a switch point value of an ZASG command is allowed.
		/// </summary>
		/// <param name="inlineFormExpression">The inline form expression of the ZASG command</param>
		/// <param name="logicType">the logic Type: ASG, SERVOGUN, ANAKST_P</param>
		/// <returns>Whether the switch point is allowed</returns>
		bool IsBsSwitchPointInPtpAllowed(ref string inlineFormExpression, string logicType = null);

		/// <summary>
		/// Gets a value indicating whether a positive distance value of an ZASG command is allowed.
		/// </summary>
		/// <param name="inlineFormExpression">The inline form expression of the ZASG command.</param>
		/// <param name="logicType">the logic Type: ASG, SERVOGUN, ANAKST_P</param>
		/// <returns>Whether the positive distance is allowed</returns>
		bool IsBsPositiveDistanceAllowed(ref string inlineFormExpression, string logicType = null);

		/// <summary>
		/// Gets a value indicating whether the command servogun exists in the sps productive code.
		/// </summary>
		bool ExistServoGun { get; }

		/// <summary>
		/// Gets a value indicating whether the command analog process exists in the sps productive code.
		/// </summary>
		bool ExistAnaVprop { get; }
		#endregion
	}
  }
