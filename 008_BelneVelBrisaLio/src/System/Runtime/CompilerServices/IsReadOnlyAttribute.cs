/*
 * Defines a marker attribute for fields, methods, parameters and properties that derived members
 * do not inherit and editors hide.
 */
using System;
using System.ComponentModel;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class IsReadOnlyAttribute : Attribute
	{
		
		public IsReadOnlyAttribute()
		{
		}
	}
}
