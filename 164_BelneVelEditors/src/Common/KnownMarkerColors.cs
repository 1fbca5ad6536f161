/*
 * Gives fixed colours for editor markers by severity, from Error through Suggestion. Each getter
 * returns one of the predefined WPF colours or brushes, so callers share those values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

namespace BelneVel.Editors.Common
{
	/// <summary>
	/// read-only lookup of known Colors
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed")]
	public class KnownMarkerColors
	{
		#region Static members and properties
		public static Color Error
		{
			get { return Colors.Red; }
		}

		public static Color Hint
		{
			get { return Colors.DeepSkyBlue; }
		}

		public static Color Information
		{
			get { return Colors.DodgerBlue; }
		}

		public static Color LightWarning
		{
			get { return Colors.Orchid; }
		}

		public static Color NoMoreProblems
		{
			get { return Colors.LimeGreen; }
		}

		/// <summary>
		/// Same colour as NoMoreProblems, but as a Brush for places that need one.
		/// </summary>
		public static Brush NoMoreProblemsBrush
		{
			get { return Brushes.LimeGreen; }
		}

		public static Color Suggestion
		{
			get { return Colors.ForestGreen; }
		}

		public static Color Warning
		{
			get { return Colors.DarkOrange; }
		}
		#endregion
	}
}
