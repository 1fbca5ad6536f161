/*
 * KRL structure value, enumerable as name-value pairs, freezable and cloneable. It has an indexer
 * and typed getters by component name or by a list of names, some of them taking a fallback
 * delegate. It reports component types and initialization, opens an edit scope through BeginEdit,
 * and raises ValueChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IStructure : IEnumerable<KeyValuePair<string, object>>, 
		IEnumerable, IFreezable, ICloneable
	{
		event EventHandler ValueChanged;

		/// <summary>
		/// Settable per structure; StructureAssignmentBehavior lists the three modes.
		/// </summary>
		StructureAssignmentBehavior AssignmentBehavior { get; set; }

		bool IsPrototype { get; }

		IStructureTypeInfo TypeInfo { get; }

		object this[string name] { get; set; }

		IDisposable BeginEdit();

		bool ContainsComponent(string componentName);

		IKrlDataType GetComponentType(string componentName);

		T GetValue<T>(string componentName);

		T GetValue<T>(string componentName, Func<T> defaultValue);

		T GetValue<T>(IList<string> paths);

		T GetValue<T>(IList<string> paths, Func<T> defaultValue);

		bool IsComponentInitialized(string componentName);

		void SetValue(IList<string> paths, object value);

		void SetValue(string componentName, object value);
	}
}
