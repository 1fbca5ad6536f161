/*
 * Creates, updates and removes the module variables that back a position frame and picks free
 * numbers for new variables. EnsurePositionVariables writes the position variable under the
 * frame's prefix plus its name and, when ShouldBeFrameDataSaved agrees, a frame data variable
 * whose prefix has X changed to F. Every write goes through GetOrCreateVariable, which updates a
 * variable in place unless a position value would change its type between IKrlE6Axis and
 * IKrlE6Pos; then it removes and recreates it. RemovePositionVariables derives the same two names
 * and deletes whichever exist.
 */
using System;
using System.Linq;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation
{
	public static class ModuleVariablesExtensions
	{
		/// <summary>
		/// Returns a free variable number by inspecting the number suffix of each variable with
		/// the given <paramref name="variablePrefix"/> and picking the next unused number.
		/// </summary>
		/// <param name="moduleVariables">Gets all variables, in this module.</param>
		/// <param name="variablePrefix">Identifies the variable prefix.</param>
		/// <returns>Returns the next unused variable number.</returns>
		public static int GetNextVariableNumber(this IModuleVariables moduleVariables, string variablePrefix)
		{
			if (moduleVariables is null)
				throw new ArgumentNullException(nameof(moduleVariables));
			
			// Starting at 0 makes an empty module, or one with no matching names, yield 1; with
			// P1, P7 and Pa under prefix "P" the result is 8.
			int lastUsed = 0;

			foreach (var variable in moduleVariables.Variables)
			{
				if (CheckAndParseNumber(variable.Name, variablePrefix, out var number))
				{
					// Only the highest suffix counts, so gaps such as P2 to P6 are never reused.
					lastUsed = Math.Max(lastUsed, number);
				}
			}

			return lastUsed + 1;
		}

		public static void EnsurePositionVariables(this IModuleVariables moduleVariables, IPositionFrame position)
		{
			string krlName = position.GetPrefix() + position.Name;
			EnsurePositionVariable(krlName, position, moduleVariables);

			if (ShouldBeFrameDataSaved(position, out FrameData frameData, out var krlFrameDataName))
			{
				EnsureFrameDataVariable(krlFrameDataName, frameData, position.IsPublicPosition(), moduleVariables);
			}
		}

		public static void RemovePositionVariables(this IModuleVariables moduleVariables, IPositionFrame position)
		{
			string prefix = position.GetPrefix();
			string krlName = prefix + position.Name;
			// String Replace changes every "X" in the prefix, so "gX" becomes "gF"; the name must
			// match the one ShouldBeFrameDataSaved builds, or the frame data variable is left
			// behind.
			string krlFrameDataName = prefix.Replace("X", "F") + position.Name;

			if (moduleVariables.GetVariable(krlName) != null)
			{
				moduleVariables.RemoveVariable(krlName);
			}

			if (moduleVariables.GetVariable(krlFrameDataName) != null)
			{
				moduleVariables.RemoveVariable(krlFrameDataName);
			}
		}

		/// <summary>
		/// Creates or updates a variable declared (DECL) in the module's data list, as motion and frame
		/// data are.
		/// </summary>
		public static void GetOrCreateVariable<T>(this IModuleVariables variables, string name, T value)
		{
			GetOrCreateVariable(variables, name, value, VariableModifiers.Decl);
		}

		public static void GetOrCreateVariable<T>(this IModuleVariables variables, string name, T value, VariableModifiers modifiers)
		{
			// try to catch position variable type changes
			IVariable variable = variables.GetVariable(name);
			if (variable == null)
			{
				// Modifiers are assigned in all three branches, so a caller's modifiers always
				// overwrite the stored ones.
				variable = variables.CreateVariable(name, value);
				variable.Modifiers = modifiers;
			}
			else if (IsPosChangeTypeRequired(variable, value))
			{
				// The old variable must be removed first because CreateVariable builds its type
				// from the new value and the name stays the same.
				variables.RemoveVariable(variable.Name);
				variable = variables.CreateVariable(name, value);
				variable.Modifiers = modifiers;
			}
			else
			{
				variable.Value = value;
				variable.Modifiers = modifiers;
			}
		}

		private static bool ShouldBeFrameDataSaved(IPositionFrame position, out FrameData frameData, out string krlFrameDataName)
		{
			krlFrameDataName = null;

			if (!position.TryGetFrameDataInfo(out frameData))
			{
				return false;
			}

			// check name prefix
			string prefix = position.GetPrefix() ?? String.Empty;
			// Frame data only applies to prefixes starting with X or gX, in any case; any other
			// prefix returns false and leaves the out name null.
			if (!prefix.StartsWith("X", StringComparison.InvariantCultureIgnoreCase) &&
				!prefix.StartsWith("gX", StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}

			// Frame data is kept when it is marked persisted or when the position is used directly
			// by a motion statement.
			if (position.IsFrameDataPersisted() ||
				IsUsedAsNormalPointInMotionStatement(position))
			{
				krlFrameDataName = prefix.Replace('X', 'F') + position.Name;
				return true;
			}

			return false;
		}

		private static bool IsUsedAsNormalPointInMotionStatement(IPositionFrame position)
		{
			foreach (var statement in position.Statements.OfType<ILanviTixPositionStatement>())
			{
				if (statement.GetPoint() == position)
				{
					// A statement that is not a path element, or one with no parent path, counts
					// as a direct use; points inside a path are skipped.
					if ((statement as ILanviTixPathElement)?.ParentPath == null)
					{
						return true;
					}
				}
			}

			return false;
		}

		private static void EnsureFrameDataVariable(string krlFrameDataName, FrameData frameData, bool isPublic, IModuleVariables moduleVariables)
		{
			var modifiers = isPublic ? VariableModifiers.Public | VariableModifiers.Readwrite
				: VariableModifiers.Readwrite;

			var krlValue = frameData.ToKrlModelFrameData();
			GetOrCreateVariable(moduleVariables, krlFrameDataName, krlValue, modifiers);
		}

		private static void EnsurePositionVariable(string krlName, IPositionFrame position, IModuleVariables moduleVariables)
		{
			if (position.IsJointsPosition())
			{
				var modifiers = position.IsPublicPosition()
					? VariableModifiers.Public | VariableModifiers.Readwrite
					: VariableModifiers.Readwrite;

				GetOrCreateVariable(
					moduleVariables,
					krlName,
					position.ToKrlModelJoints(position.GetPositionParts()),
					modifiers);
			}
			else
			{
				var modifiers = position.IsPublicPosition()
					? VariableModifiers.Public | VariableModifiers.Readwrite
					: VariableModifiers.Readwrite;

				GetOrCreateVariable(
					moduleVariables,
					krlName,
					position.ToKrlModelPos(position.GetPositionParts()),
					modifiers);
			}
		}

		private static bool IsPosChangeTypeRequired<T>(IVariable variable, T value)
		{
			// Only position values can force a type change; any other value type returns false and
			// is updated in place.
			if (value is IKrlE6Axis)
			{
				return variable.Type.ManagedType != typeof(IKrlE6Axis);
			}
			else if (value is IKrlE6Pos)
			{
				return variable.Type.ManagedType != typeof(IKrlE6Pos);
			}

			return false;
		}

		private static bool CheckAndParseNumber(string variableName, string prefix, out int number)
		{
			// The name must be longer than the prefix, so a bare "P" is rejected; "p12" matches
			// prefix "P" because the comparison ignores case.
			if (variableName != null &&
				variableName.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase) &&
				variableName.Length > prefix.Length &&
				int.TryParse(variableName.Substring(prefix.Length), out number))
			{
				return true;
			}
			else
			{
				number = 0;
				return false;
			}
		}
	}
}
