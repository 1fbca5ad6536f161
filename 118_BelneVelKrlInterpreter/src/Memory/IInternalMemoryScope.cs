/*
 * Internal scope interface built on the public scope, access and type-access contracts. It adds
 * allocation overloads with a forceOverrideLocal flag, one of them also taking an initial value
 * and a read-only flag, plus ReAllocate by name.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	internal interface IInternalMemoryScope : IMemoryScope, 
		IMemoryAccess, IMemoryTypeAccess
	{
		IMemoryValue Allocate(string name, 
			IVariableDeclaration variableDeclaration, bool forceOverrideLocal);

		IMemoryValue Allocate(string name, IVariableDeclaration variableDeclaration, 
			object value, bool isReadOnly, bool forceOverrideLocal);

		IMemoryValue ReAllocate(string name);
	}
}
