/*
 * Supplies the fixed strings of the additional-axes option names and a pattern that matches a
 * whole name. OptionRegex returns a new Regex on each read; for "EnableAdditionalAxes_2ax" its
 * groups hold the prefix, "2" and "ax".
 */
using System.Text.RegularExpressions;

namespace BelneVel.AtomsServices.EnableAdditionalAxes
{
    /// <summary>
    /// Manages naming convention for additional axes feature.
    /// &lt;prefix&gt;\d+&lt;suffix&gt;
    /// e.g. EnableAdditionalAxes_1ax
    /// </summary>
    public static class EnableAdditionalAxes
	{
		public static string SupportedAdditionalAxesIdentifier
		{
			get { return "SupportedAdditionalAxes"; }
		}

		public static string OptionPrefix
		{
			get { return "EnableAdditionalAxes_"; }
		}

		public static string OptionSuffix
		{
			get { return "ax"; }
		}

		public static Regex OptionRegex
		{
			get { return new Regex("^(" + OptionPrefix + ")" + "(\\d+)" + "(" + OptionSuffix + ")$"); }
		}
	}
}
