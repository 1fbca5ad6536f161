/*
 * Reports declarations that nothing uses: unused function parameters and unused local identifiers
 * in source files, and unused entries of the declaration list in .dat files. Source files are
 * walked function by function. Each parameter's references are counted, and each symbol-table
 * entry with declarations but no references is reported. For a .dat file, a public declaration
 * list is checked against the symbol tables of every function in every module of the model. A
 * non-public list is checked only against the functions of its own module's source file. Each
 * finding is an AnalyserResult whose Userdata holds nodes and lines under string keys such as
 * "Id", "Root", "SuppressCommentLine" and "UsagesToRemove".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
	public class UnusedDeclarationAnalyser : BackgroundFileAnalyser
	{
		/// <summary>
		/// Message ids: each is the key a finding is reported under and the key passed to
		/// IsSuppressed.
		/// </summary>
		internal const string UnusedId = "UnusedId";
		internal const string UnusedFunctionParameter = "UnusedFunctionParameter";

		/// <summary>
		/// Default result type per message id, returned as-is by DefaultResultTypes and built anew
		/// in every instance, including those made by Clone.
		/// </summary>
		private readonly Dictionary<string, AnalyserResultType> messageIds;

		public UnusedDeclarationAnalyser()
		{
			messageIds = new Dictionary<string, AnalyserResultType>
			{
				{UnusedId, AnalyserResultType.Information | AnalyserResultType.Unused},
				{ UnusedFunctionParameter, AnalyserResultType.Suggestion | AnalyserResultType.Unused}
			};
		}

		public override IDictionary<string, AnalyserResultType> DefaultResultTypes
		{
			get { return messageIds; }
		}

		/// <summary>
		/// Both suppression checks run for every function, so suppressing one id leaves the other
		/// check running.
		/// </summary>
		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			foreach (var function in sourceFile.GetFunctions())
			{
				if (!IsSuppressed(UnusedFunctionParameter))
					AnalyseParameters(function);
				if (!IsSuppressed(UnusedId))
					AnalyseUsageOfId(function);
			}
		}

		/// <summary>
		/// A system module or a suppressed UnusedId skips the file entirely;
		/// UnusedFunctionParameter is never raised for .dat files.
		/// </summary>
		protected override void AnalyseDatFile(IDatFile datFile)
		{
			if (datFile.Module.IsSystemModule() || IsSuppressed(UnusedId))
				return;

			// A public list can be used from any module, so every function table in the model is
			// searched; otherwise only the functions of this module's source file can see the
			// entries.
			if (datFile.DeclarationList.Public)
				AnalyseUsageGlobal(datFile.Module.Model, datFile.DeclarationList);
			else
				AnalyseInDeclarationList(datFile.DeclarationList);
		}

		public override FileType GetAnalyserType()
		{
			return FileType.All;
		}

		public override object Clone()
		{
			return new UnusedDeclarationAnalyser();
		}

		/// <summary>
		/// Builds the second UnusedFunctionParameter result, which marks the parameter's
		/// declaration. Returns null and adds nothing when the declaration is not a variable
		/// declaration or holds no identifier whose name matches the parameter case-insensitively.
		/// </summary>
		private AnalyserResult CreateDeclarationResult(IKrlDeclaration declaration, IKrlIdentifier identifierOfParameter)
		{
			var decl = declaration as IVariableDeclaration;
			if (decl == null)
				return null;

			var id = decl.GetIds()
				.FirstOrDefault(i => i.Name.Equals(identifierOfParameter.Name, StringComparison.InvariantCultureIgnoreCase));

			if (id == null)
				return null;
			var result = new AnalyserResult(this, UnusedFunctionParameter)
			{
				Line = ComputeLine(id), Column = ComputeColumn(id), Length = ComputeLength(id),
				Message = string.Format(AnalyserResources.UnusedFunctionParameter, id.Name), Path = id.GetPath(), Node = id
			};
			AddResult(result);
			return result;
		}

		/// <summary>
		/// Adds one UnusedId result at each line where the entry is referenced, and each of these
		/// lists every reference line plus the declaration line under UsagesToRemove. Called only
		/// for entries whose first declaration was already checked for null.
		/// </summary>
		private void AddResultForReferences(ISymbolTableEntry referenceId)
		{
			var userages = referenceId.References.Select(r => r.Line).ToList();
			var declaration = referenceId.Declarations.FirstOrDefault();
			userages.Add(declaration.Line);
			foreach (var reference in referenceId.References)
			{
				var result = new AnalyserResult(this, UnusedId)
				{
					Line = reference.Line, EndLine = reference.Line,
					Message = string.Format(AnalyserResources.UnusedId, referenceId.Name), Path = declaration.GetPath(),
					Node = declaration
				};
				result.Userdata.Add("Id", declaration);
				result.Userdata["messageId"] = UnusedId;
				result.Userdata["SuppressCommentLine"] = declaration.Line;
				result.Userdata["Root"] = declaration;
				result.Userdata["UsagesToRemove"] = userages;
				AddResult(result);
			}
		}

		/// <summary>
		/// For a non-public list, an entry counts as used only when some function of the module's
		/// source file references the name without declaring it itself; a local declaration of the
		/// same name shadows the list entry.
		/// </summary>
		private void AnalyseInDeclarationList(IDeclarationList declarationList)
		{
			var sourceFile = declarationList.Module.SourceFile;

			foreach (var entry in declarationList.SymbolTable)
			{
				var identifier = entry.Declarations.FirstOrDefault();
				if (identifier == null)
					continue;

				var decl = GetDeclaration(identifier);
				if (IsSuppressed(decl.Comment, UnusedId))
					continue;

				var name = entry.Name;
				var isReferenced = false;
				foreach (var krlFunction in sourceFile.GetFunctions())
				{
					if (HasReferencesTo(krlFunction, name))
					{
						isReferenced = true;
						break;
					}
				}

				if (isReferenced)
					continue;
				AnalyserResult result;
				// A variable entry is reported at its declaration and again at every reference
				// recorded in the list's own table. A signal entry is reported once, and other
				// declaration kinds are not reported.
				var variableDeclaration = decl as VariableDeclaration;
				if (variableDeclaration != null)
				{
					int column;
					int length;
					// With a single identifier the highlight covers the whole declaration, up to
					// the end of the initial value when there is one. Example: declaration at
					// column 1, no constant, identifier "x" at column 5 gives length 5 + 1 - 1 =
					// 5. With several identifiers only the name is marked.
					if (variableDeclaration.Count == 1)
					{
						column = variableDeclaration.Column;
						length = variableDeclaration.Constant != null
							? variableDeclaration.Constant.EndColumn - variableDeclaration.Column
							: identifier.Column + identifier.Name.Length - variableDeclaration.Column;
					}
					else
					{
						column = identifier.Column;
						length = identifier.Name.Length;
					}

					result = new AnalyserResult(this, UnusedId)
					{
						Line = identifier.Line, Column = column, Length = length,
						Message = string.Format(AnalyserResources.UnusedId, identifier.Name),
						Path = declarationList.Module.DatPath,
						Node = variableDeclaration.GetId(identifier.Name)
					};
					result.Userdata.Add("Id", identifier);
					result.Userdata["messageId"] = UnusedId;
					result.Userdata["SuppressCommentLine"] = identifier.Line;
					result.Userdata["Root"] = identifier;
					// Here UsagesToRemove holds only the reference lines; AddResultForReferences
					// appends the declaration line to its own copy.
					result.Userdata["UsagesToRemove"] = entry.References.Select(r => r.Line).ToList();
					AddResult(result);
					AddResultForReferences(entry);
				}
				else
				{
					var signalDeclaration = decl as IKrlSignalDeclaration;
					if (signalDeclaration != null)
					{
						// Signal results carry lines only, with no column or length.
						result = new AnalyserResult(this, UnusedId)
						{
							Line = signalDeclaration.Line, EndLine = signalDeclaration.Line,
							Message = string.Format(AnalyserResources.UnusedId, signalDeclaration.Identifier.Name),
							Path = decl.Module.DatPath, Node = identifier
						};
						result.Userdata.Add("Id", identifier);
						result.Userdata["messageId"] = UnusedId;
						result.Userdata["SuppressCommentLine"] = identifier.Line;
						result.Userdata["Root"] = identifier;
						AddResult(result);
					}
				}
			}
		}

		/// <summary>
		/// A suppression comment on the function turns the check off for all of its parameters;
		/// parameter definitions without an Id are skipped.
		/// </summary>
		private void AnalyseParameters(IKrlFunction function)
		{
			if (IsSuppressed(GetComment(function), UnusedFunctionParameter))
				return;

			var ids = function.ParameterDefinitions.Where(p => p.Id != null).Select(p => p.Id);

			foreach (var parameterId in ids)
				AnalyseParameter(function, parameterId);
		}

		/// <summary>
		/// Reports a parameter whose name occurs at most once among the function's id references.
		/// The first result points at the parameter itself and is suppressable at the function's
		/// line. If the function also holds a variable declaration of that name, the declaration is
		/// attached, and with exactly one reference CreateDeclarationResult adds a second result.
		/// </summary>
		private void AnalyseParameter(IKrlFunction function, IKrlIdentifier parameterId)
		{
			var references = function.GetIdReferences(parameterId.Name, true).ToArray();

			// only analyse if no references or only declaration
			if (references.Length > 1)
				return;

			var result = new AnalyserResult(this, UnusedFunctionParameter)
			{
				Line = parameterId.Line, Column = parameterId.Column, Length = parameterId.Name.Length,
				Message = string.Format(AnalyserResources.UnusedFunctionParameter, parameterId.Name),
				Path = parameterId.GetPath(), Node = parameterId
			}
			.SuppressableAtLine(function.Line)
			.AddUserData("Function", function)
			.AddUserData("IdName", parameterId.Name);
			AddResult(result);

			// The cast yields null when there is no declaration or it is not a variable
			// declaration; the parameter result then has no "Declaration" entry.
			var declaration = function.GetDeclaration(parameterId.Name) as IVariableDeclaration;
			if (declaration == null)
				return;

			result.Userdata.Add("Declaration", declaration);

			// warning on whole declaration if only declaration
			if (references.FirstOrDefault() != null)
			{
				var declarationResult = CreateDeclarationResult(declaration, parameterId);
				if (declarationResult == null)
					return;

				declarationResult
					.AddUserData("Function", function)
					.AddUserData("IdName", parameterId.Name)
					.AddUserData("Declaration", declaration)
					.SuppressableAtLine(function.Line);
			}
		}

		/// <summary>
		/// ComputeLength, ComputeColumn and ComputeLine share one rule: when the enclosing variable
		/// declaration declares exactly one identifier, the whole declaration is spanned, otherwise
		/// just the identifier's name.
		/// </summary>
		private static int ComputeLength(IKrlIdentifier parameterId)
		{
			var vd = parameterId.GetParentNode<IVariableDeclaration>();
			if (vd != null && vd.IdentifierCount == 1)
				return vd.EndColumn - vd.Column;
			return parameterId.Name.Length;
		}

		private static int ComputeColumn(IKrlIdentifier parameterId)
		{
			var vd = parameterId.GetParentNode<IVariableDeclaration>();
			if (vd != null && vd.IdentifierCount == 1)
				return vd.Column;
			return parameterId.Column;
		}

		private static int ComputeLine(IKrlIdentifier parameterId)
		{
			var vd = parameterId.GetParentNode<IVariableDeclaration>();
			if (vd != null && vd.IdentifierCount == 1)
				return vd.Line;
			return parameterId.Line;
		}

		/// <summary>
		/// Reports entries of a public list that no function in the model resolves to.
		/// GetResultInfo sets the position, so an entry whose parent is a declaration is marked
		/// from the declaration's start to its end column.
		/// </summary>
		private void AnalyseUsageGlobal(IKrlModel model, IDeclarationList declarationList)
		{
			var functionTables = GetFunctionTables(model);

			foreach (var entry in declarationList.SymbolTable)
			{
				var identifier = entry.Declarations.FirstOrDefault();

				if (identifier == null || IsSuppressed(GetComment(identifier), UnusedId))
					continue;

				if (IsReferenced(entry, functionTables))
					continue;

				var resultInfo = GetResultInfo(identifier);

				var result = new AnalyserResult(this, UnusedId)
				{
					Line = resultInfo.Line, Column = resultInfo.Column, Length = resultInfo.Length,
					Message = string.Format(AnalyserResources.UnusedId, identifier.Name), Path = identifier.GetPath(),
					Node = identifier
				};
				result.Userdata.Add("Id", identifier);
				result.Userdata["messageId"] = UnusedId;
				result.Userdata["SuppressCommentLine"] = identifier.Line;
				result.Userdata["Root"] = identifier;
				AddResult(result);
			}
		}

		private ResultInfo GetResultInfo(IKrlIdentifier identifier)
		{
			var declaration = identifier.Parent as IKrlDeclaration;
			if (declaration != null)
				return new ResultInfo(declaration.Line, declaration.Column, declaration.EndColumn - declaration.Column);

			return new ResultInfo(identifier.Line, identifier.Column, identifier.Name.Length);
		}

		/// <summary>
		/// Searches each function table that contains the name. An entry with no references, or one
		/// whose function declares the name itself, proves nothing. Otherwise the module of the
		/// function that holds the first reference decides. If that is the module owning this list,
		/// or if its own list does not declare the name, the reference resolves here and true is
		/// returned. A module that declares the name in its own list shadows this entry, and the
		/// search continues.
		/// </summary>
		private bool IsReferenced(ISymbolTableEntry entry, IList<ISymbolTable> functionTables)
		{
			foreach (var st in functionTables.Where(st => st.Contains(entry.Name)).ToArray()
				.Select(st => st[entry.Name]))
			{
				var reference = st.References.FirstOrDefault();
				if (reference == null || st.Declarations.Any())
					continue;

				var func = reference.GetParentNode<Function>();
				var referencesDeclList = func?.Module?.DeclarationList;
				if (referencesDeclList == null)
					continue;

				if (Equals(entry.SymbolTable, referencesDeclList.SymbolTable))
					return true;

				// check if it is declared in another module
				if (!referencesDeclList.SymbolTable.ContainsDeclaration(entry.Name))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Collects the symbol table of every function in every module that has a source file;
		/// modules without one add nothing. The module count is only a starting capacity.
		/// </summary>
		private IList<ISymbolTable> GetFunctionTables(IKrlModel model)
		{
			var modules = model.GetModules();
			var functionTables = new List<ISymbolTable>(modules.Length);
			foreach (var module in modules)
			{
				if (!module.HasSourceFile())
					continue;
				functionTables.AddRange(module.SourceFile.GetFunctions().Select(f => f.SymbolTable));
			}
			return functionTables;
		}

		/// <summary>
		/// Reports locals that are declared but never referenced in the function. Each declaring
		/// identifier gets its own result, so a name declared twice yields two results. Suppression
		/// is read from the declaration's comment, and SuppressCommentLine and Root point at the
		/// declaration, not the identifier.
		/// </summary>
		private void AnalyseUsageOfId(IKrlFunction function)
		{
			var unusedIds = function.SymbolTable.Where(e => e.Declarations.Count > 0 && e.References.Count == 0);

			foreach (var id in unusedIds)
			{
				foreach (var identifier in id.Declarations)
				{
					var variableDeclaration = identifier.Parent as IVariableDeclaration;
					if (variableDeclaration != null)
					{
						if (IsSuppressed(GetComment(variableDeclaration), UnusedId))
							continue;

						var columnAndLength = GetColumnAndLength(variableDeclaration, identifier);

						var result = new AnalyserResult(this, UnusedId)
						{
							Line = identifier.Line, Column = columnAndLength.Column, Length = columnAndLength.Length,
							Message = string.Format(AnalyserResources.UnusedId, identifier.Name), Path = identifier.Module.SourcePath,
							Node = identifier
						};
						result.Userdata.Add("Declaration", variableDeclaration);
						result.Userdata.Add("Id", identifier);
						result.Userdata["messageId"] = UnusedId;
						result.Userdata["SuppressCommentLine"] = variableDeclaration.Line;
						result.Userdata["Root"] = variableDeclaration;
						AddResult(result);
					}

					// Signal declarations are marked over their full span, however many names they
					// hold.
					var signalDeclaration = identifier.Parent as IKrlSignalDeclaration;
					if (signalDeclaration != null && !IsSuppressed(GetComment(signalDeclaration), UnusedId))
					{
						var result = new AnalyserResult(this, UnusedId)
						{
							Line = identifier.Line, Column = signalDeclaration.Column,
							Length = signalDeclaration.EndColumn - signalDeclaration.Column,
							Message = string.Format(AnalyserResources.UnusedId, identifier.Name),
							Path = identifier.Module.SourcePath, Node = identifier
						};
						result.Userdata.Add("Declaration", signalDeclaration);
						result.Userdata.Add("Id", identifier);
						result.Userdata["messageId"] = UnusedId;
						result.Userdata["SuppressCommentLine"] = signalDeclaration.Line;
						result.Userdata["Root"] = signalDeclaration;
						AddResult(result);
					}
				}
			}
		}

		/// <summary>
		/// Position of a result. The two-argument constructor leaves Line at 0, and that form is
		/// used only where the line is taken from the identifier instead.
		/// </summary>
		private class ResultInfo
		{
			public ResultInfo(int column, int length)
			{
				Column = column;
				Length = length;
			}

			public ResultInfo(int line, int column, int length)
			{
				Line = line;
				Column = column;
				Length = length;
			}

			public int Line { get; }

			public int Column { get; }

			public int Length { get; }
		}

		/// <summary>
		/// Same rule as ComputeColumn, but the span ends at the identifier, not at the end of the
		/// declaration. Example: declaration at column 3 with one identifier "count" at column 12
		/// gives column 3 and length 12 + 5 - 3 = 14; with more identifiers it gives column 12 and
		/// length 5.
		/// </summary>
		private ResultInfo GetColumnAndLength(IVariableDeclaration variableDeclaration,
			IKrlIdentifier identifier)
		{
			return variableDeclaration != null && variableDeclaration.IdentifierCount == 1
				? new ResultInfo(variableDeclaration.Column,
					identifier.Column + identifier.Name.Length - variableDeclaration.Column)
				: new ResultInfo(identifier.Column, identifier.Name.Length);
		}

		/// <summary>
		/// Null when the identifier or its parent is null.
		/// </summary>
		private Declaration GetDeclaration(IKrlIdentifier identifier)
		{
			var node = identifier?.Parent;
			return node?.As<Declaration>();
		}


		/// <summary>
		/// True only when the function references the name and does not declare it; a local
		/// declaration means the references belong to the local.
		/// </summary>
		private bool HasReferencesTo(IKrlFunction function, string idName)
		{
			if (function.SymbolTable.Contains(idName))
			{
				var entry = function.SymbolTable[idName];
				if (entry.References.Count > 0 && entry.Declarations.Count <= 0)
					return true;
			}
			return false;
		}
	}
}
