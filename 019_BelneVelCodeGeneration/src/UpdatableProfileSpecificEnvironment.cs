/*
 * Supplies directory paths for a transformation profile: the application base directory, and below
 * it a subdirectory named from the profile's controller type, version and optional strategy.
 * Profile must be set before ProfileSpecificPath is read.
 */
using System;
using System.IO;
using System.Text;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// The UpdatableProfileSpecificEnvironment class.
	/// </summary>
	public class UpdatableProfileSpecificEnvironment : IUpdatableProfileSpecificEnvironment
	{
		private ITransformationProfile profile;

		/// <summary>
		/// Gets and sets the transformation profile.
		/// </summary>
		[CLSCompliant(false)]
		public ITransformationProfile Profile
		{
			get
			{
				return profile;
			}
			set
			{
				profile = value;
			}
		}

		#region IProfileSpecificEnvironment Members

		public string ProfileSpecificPath
		{
			get
			{
				string privateSubPath = CalculatePrivateSubPath();
				return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, privateSubPath);
			}
		}

		public string RootApplicationPath
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		#endregion

		/// <summary>
		/// Delivers the profile specific sub path.
		/// </summary>
		/// <returns>Sub path.</returns>
		private string CalculatePrivateSubPath()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(profile.ControllerType);
			sb.Append("_");
			sb.Append(profile.ControllerVersion);
			// A null or empty strategy adds no trailing part. For example, type A and version 2
			// give A_2, and with strategy S they give A_2_S.
			if (!string.IsNullOrEmpty(profile.Strategy))
			{
				sb.Append("_");
				sb.Append(profile.Strategy);
			}
			return sb.ToString();
		}
	}
}
