using System;
using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Interface for modifications of the transformation profile
	/// </summary>
	[CLSCompliant(false)]
	public interface IUpdatableProfileSpecificEnvironment : IProfileSpecificEnvironment
	{
		/// <summary>
		/// Gets or sets the transformation profile
		/// </summary>
		[CanBeNull]
		[CLSCompliant(false)]
		ITransformationProfile Profile { get; set; }
	}
}
