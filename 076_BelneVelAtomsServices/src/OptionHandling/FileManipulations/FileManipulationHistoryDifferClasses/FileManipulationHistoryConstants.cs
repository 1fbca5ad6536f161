/*
 * Markers and patterns shared by the history differs: fold delimiters, the removed prefix, the
 * indicator suffix with its empty-line placeholder, and regexes for headers and numbered dummy
 * markers.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses
{
	internal static class FileManipulationHistoryConstants
	{
		internal const string BlockAddEnd = ";ENDFOLD";
		internal const string BlockAddStart = ";FOLD";
		internal const string CutSectionEndMarker = "[DummySectionMarker{0}]";
		internal const string CutSectionEndMarkerRegex = @"^\s*\[DummySectionMarker\d+\]\s*$";
		internal const string EmptyLinePlaceHolder = "EmptyLinePlaceHolder";
		/// <summary>
		/// Matches a line that is only a bracketed word with optional spaces around it; "[My
		/// Section]" does not match because of the space.
		/// </summary>
		internal const string IsSectionRegex = @"^\s*\[\w*\]\s*$";
		internal const string Marker = " ;Indicator";
		internal static readonly string PlaceHolderMarkerCombination = $"{EmptyLinePlaceHolder}{Marker}";
		internal const string RemovedMarker = ";Removed";
	}
}
