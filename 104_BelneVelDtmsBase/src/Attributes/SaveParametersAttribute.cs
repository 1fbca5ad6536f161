/*
 * Declares an empty marker attribute that carries no data, so only its presence on a class can
 * matter.
 */
using System;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Allowed at most once per class, and inherited, so a lookup that includes inherited
	/// attributes also finds it on derived classes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class SaveParametersAttribute : Attribute
	{
	}
}
