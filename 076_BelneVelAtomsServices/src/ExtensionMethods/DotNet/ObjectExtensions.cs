#region

using System;
using System.Reflection;

#endregion

namespace BelneVel.AtomsServices.ExtensionMethods.DotNet
{
	/// <summary>
	/// Object extension methods.
	/// </summary>
	public static class ObjectExtensions
	{
		/// <summary>
		/// Retrieves the property with the given name from an <see langword ="object"/> using
		/// Reflections.
		/// </summary>
		/// <typeparam name="T">The type of the property.</typeparam>
		/// <param name="obj">An object.</param>
		/// <param name="propertyName">Name of the property to get.</param>
		/// <returns>The property value.</returns>
		public static T GetProperty<T>(this object obj, string propertyName)
		{
			// The lookup is by exact, case-sensitive name among public properties.
			PropertyInfo property = obj.GetType().GetProperty(propertyName);
			if (property == null)
			{
				throw new InvalidOperationException("A property with name " + propertyName + " was not found.");
			}
			// For value types T must be the exact boxed type. A boxed int cannot be cast to long.
			return (T) property.GetValue(obj, null);
		}

		/// <summary>
		/// Sets the property with the given name to the given value using Reflections.
		/// </summary>
		/// <param name="obj">An object.</param>
		/// <param name="propertyName">Name of the property to set.</param>
		/// <param name="value">The value.</param>
		public static void SetProperty(this object obj, string propertyName, object value)
		{
			// The value type here is already boxed, so the setter changes the box itself.
			var valueType = obj as ValueType;
			if (valueType != null)
			{
				valueType.GetType().GetProperty(propertyName).SetValue(valueType, value, null);
				return;
			}
			PropertyInfo property = obj.GetType().GetProperty(propertyName);
			if (property == null)
			{
				throw new InvalidOperationException("A property with name " + propertyName + " was not found.");
			}
			property.SetValue(obj, value, null);
		}

		/// <summary>
		/// Sets the specified property of a <see cref="ValueType"/>.
		/// This method has overloaded, to avoid boxing.
		/// </summary>
		/// <param name="obj">An object.</param>
		/// <param name="propertyName">Name of the property to set.</param>
		/// <param name="value">The value.</param>
		/// <returns>The modified value.</returns>
		public static ValueType SetProperty(this ValueType obj, string propertyName, object value)
		{
			// Passing a struct as ValueType boxes a copy. The caller's variable is unchanged, so
			// the returned box must be unboxed and stored again.
			ValueType result = obj;
			PropertyInfo property = result.GetType().GetProperty(propertyName);
			if (property == null)
			{
				throw new InvalidOperationException("A property with name " + propertyName + " was not found.");
			}
			property.SetValue(result, value, null);
			return result;
		}
	}
}
