/*
 * A scope of KRL memory. It knows its model, module, function, parent scope and ScopeType, and
 * holds named values and type descriptors in read-only dictionaries. It allocates new values,
 * defines references to existing values, signals, and enum or struct types. It raises events when
 * it is closed, when memory is allocated and when a value in it changes.
 */
using System;
using System.Collections.Generic;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryScope : IMemoryAccess, IMemoryTypeAccess
	{
		event EventHandler Closed;

		event EventHandler<MemoryAllocatedEventArgs> MemoryAllocated;

		event EventHandler<ScopeMemoryValueChangedEventArgs> MemoryValueChanged;

		string Description { get; }

		bool IsClosed { get; }

		IMemoryManager MemoryManager { get; }

		IKrlModel Model { get; }

		IKrlModule Module { get; }

		IKrlFunction Function { get; }

		IMemoryScope Parent { get; }

		IReadOnlyDictionary<string, IMemoryValue> Values { get; }

		IReadOnlyDictionary<string, ITypeDescriptor> Types { get; }

		ScopeType Type { get; }

		/// <summary>
		/// Each further Allocate overload adds one argument in turn: first an initial value, then a
		/// read-only flag.
		/// </summary>
		IMemoryValue Allocate(string name, IVariableDeclaration variableDeclaration);

		IMemoryValue Allocate(string name, IVariableDeclaration variableDeclaration, object value);

		IMemoryValue Allocate(string name, IVariableDeclaration variableDeclaration, object value, bool isReadOnly);

		IMemoryValue DefineReference(string name, IVariableDeclaration variableDeclaration, IMemoryValue referencedMemoryValue);

		ISignalMemoryValue DefineSignal(IKrlSignalDeclaration signalDeclaration);

		ITypeDescriptor DefineType(IKrlEnumDeclaration enumDeclaration);

		ITypeDescriptor DefineType(IKrlStrucDeclaration structDeclaration);
	}
}
