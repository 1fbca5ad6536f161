/*
 * Resolves a monitored variable's name and path against a parsed KRL model and maps what it finds
 * to a VariableType. GetDeclaration first searches the modules whose name matches the file name in
 * the path. Within each module it checks declarations inside source-file functions, then the
 * module's data-file declaration list, and finally the model's global declarations.
 * GetTypeFromModel classifies names that look like expressions before any lookup, and it turns a
 * missing declaration or any exception into UnknownVariable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using System.Text.RegularExpressions;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	internal static class VariableKrlModelExtensions
	{
		/// <summary>
		/// The zero-width lookahead matches just before any of /, -, :, a double quote, =, &gt;,
		/// &lt;, parentheses, + or *, so IsMatch is true when the name contains at least one of
		/// them; e.g. "A+1" gives Expression.
		/// </summary>
		private static readonly Regex ExpressionRegex = new Regex(@"(?=/|-|:|""|=|>|<|\(|\)|\+|\*)", RegexOptions.Compiled);

		/// <summary>
		/// A module-scoped match wins over a global one with the same name. A blank path yields no
		/// modules, so only globals are searched. Returns null when nothing matches.
		/// </summary>
		public static IKrlDeclaration GetDeclaration(this IKrlModel model, string name, string path)
		{
			var modules = GetModules(model, path);

			foreach(IKrlModule module in modules)
			{
				if(TryFindDeclaration(module, name, out var result))
				{
					return result;
				}
			}

			// Reached when no module from the path declares the name.
			var globalDeclarations = model.GetGlobalDeclarations<IKrlDeclaration>();
			return globalDeclarations.FirstOrDefault(d => MatchName(d, name));
		}

		/// <summary>
		/// moduleName is handed on as the path argument of GetDeclaration. The catch keeps failures
		/// of model queries from reaching callers.
		/// </summary>
		public static VariableType GetTypeFromModel(this IKrlModel model, string name, string moduleName)
		{
			try
			{
				if(ExpressionRegex.IsMatch(name))
				{
					return VariableType.Expression;
				}

				var declaration = GetDeclaration(model, name, moduleName);
				if(declaration is null)
				{
					return VariableType.UnknownVariable;
				}

				return GetTypeFromDeclaration(declaration);
			}
			catch
			{
				return VariableType.UnknownVariable;
			}
		}

		/// <summary>
		/// Returns true with the first matching declaration. A module without a data file is only
		/// searched through its functions.
		/// </summary>
		private static bool TryFindDeclaration(IKrlModule module, string name, out IKrlDeclaration declaration)
		{
			declaration = GetModuleFunctionDeclarations(module).FirstOrDefault(d => MatchName(d, name));
			if(!(declaration is null))
			{
				return true;
			}

			if(!module.HasDatFile())
			{
				return false;
			}

			declaration = module.DeclarationList.FirstOrDefault(d => MatchName(d, name));
			return !(declaration is null);
		}

		/// <summary>
		/// Comparison is case-insensitive with invariant culture. A variable declaration can carry
		/// several identifiers, and each is checked. A signal's single identifier may be null,
		/// which never matches a non-null name.
		/// </summary>
		private static bool MatchName(IKrlDeclaration declaration, string name)
		{
			if(declaration is IVariableDeclaration variableDeclaration)
			{
				for(var i = 0; i < variableDeclaration.IdentifierCount; i++)
				{
					IKrlIdentifier identifier = variableDeclaration.GetIdentifier(i);
					if(name.Equals(identifier.Name, StringComparison.InvariantCultureIgnoreCase))
					{
						return true;
					}
				}
			}

			if(declaration is IKrlSignalDeclaration signalDeclaration)
			{
				if(name.Equals(signalDeclaration.Identifier?.Name, StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}

		private static VariableType GetTypeFromDeclaration(IKrlDeclaration declaration)
		{
			if(declaration is IKrlSignalDeclaration)
			{
				return VariableType.Signal;
			}

			if(declaration is IVariableDeclaration variableDeclaration)
			{
				return GetVariableTypeFromKrlType(variableDeclaration.Type);
			}

			return VariableType.UnknownVariable;
		}

		/// <summary>
		/// The first test that passes decides the result. Because IsCharArray is tested ahead of
		/// IsArray, a type passing both yields TextVariable.
		/// </summary>
		private static VariableType GetVariableTypeFromKrlType(IKrlDataType variableDeclarationType)
		{
			if(variableDeclarationType.IsCharArray())
			{
				return VariableType.TextVariable;
			}

			if(variableDeclarationType.IsArray())
			{
				return VariableType.ArrayVariable;
			}

			if(variableDeclarationType.IsEnum())
			{
				return VariableType.EnumVariable;
			}

			if(variableDeclarationType.IsStruc())
			{
				return VariableType.StructVariable;
			}

			if(variableDeclarationType.IsBool())
			{
				return VariableType.BoolVariable;
			}

			if(variableDeclarationType.IsNumeric())
			{
				return VariableType.NumberVariable;
			}

			if(variableDeclarationType.IsChar())
			{
				return VariableType.CharVariable;
			}

			return VariableType.UnknownVariable;
		}

		/// <summary>
		/// The path is reduced to a module name, e.g. "/R1/Program/Main.src" becomes "Main", which
		/// is then compared case-insensitively. A blank path, or one with no file name, yields
		/// nothing.
		/// </summary>
		private static IEnumerable<IKrlModule> GetModules(IKrlModel model, string moduleName)
		{
			if(string.IsNullOrWhiteSpace(moduleName))
			{
				yield break;
			}

			var name = Path.GetFileNameWithoutExtension(moduleName);
			if(string.IsNullOrWhiteSpace(name))
			{
				yield break;
			}

			foreach(IKrlModule module in model.GetModules().Where(m => name.Equals(m.Name, StringComparison.InvariantCultureIgnoreCase)))
			{
				yield return module;
			}
		}

		/// <summary>
		/// A null module, or one without a source file, yields no declarations.
		/// </summary>
		private static IEnumerable<IKrlDeclaration> GetModuleFunctionDeclarations(IKrlModule currentModule)
		{
			if(currentModule is null || !currentModule.HasSourceFile())
			{
				yield break;
			}

			foreach(IKrlFunction declarationFunction in currentModule.SourceFile.GetFunctions())
			{
				foreach(IKrlDeclaration declarationFunctionDeclaration in declarationFunction.GetDeclarations())
				{
					yield return declarationFunctionDeclaration;
				}
			}
		}
	}
}
