/*
 * Multi-dimensional array exposed to the interpreter. It carries its declaration, length and rank,
 * raises changing and changed events, and opens transactions through BeginEdit. It offers typed
 * and untyped element access by index lists and can hand out a plain System.Array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IArray : ICollection, IEnumerable
	{
		event EventHandler<ArrayChangedEventArgs> ValueChanged;

		event EventHandler<ArrayChangingEventArgs> ValueChanging;

		IVariableDeclaration Declaration { get; }

		int Length { get; }

		int Rank { get; }

		IArrayTransaction BeginEdit();

		IArrayTransaction BeginEdit(string description);

		bool Clear(params int?[] indices);

		int GetLength(int dimension);

		/// <summary>
		/// Indices are params arrays, so a call such as GetValue&lt;int&gt;(1, 2) passes two
		/// indices.
		/// </summary>
		T GetValue<T>(params int?[] indices);

		object GetValue(params int[] indices);

		/// <summary>
		/// The int?[] overloads accept a null last index, beside the plain int[] forms that require
		/// every index.
		/// </summary>
		object GetValue(params int?[] indicesWhereLastCanBeNull);

		IEnumerable<T> GetValues<T>(int index);

		T[] GetValueRange<T>(int[] indices);

		void SetValue(object value, params int[] indices);

		void SetValue(object value, params int?[] indicesWhereLastCanBeNull);

		Array GetClrArray();
	}
}
