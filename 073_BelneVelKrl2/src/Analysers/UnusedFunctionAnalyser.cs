/*
 * Reports programs and functions that are never called, in source files only; a routine with no
 * return type is treated as a program. A routine counts as called if another routine in the same
 * source file calls it by name. A global or module function also counts as called if a routine in
 * another module's source file calls it, provided that file defines no routine of the same name.
 * Routines marked IsModuleFunction are skipped and never reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Finders;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
	public class UnusedFunctionAnalyser : BackgroundFileAnalyser
	{
		internal const string UnusedFunction = "UnusedFunction";
		internal const string UnusedProgram = "UnusedProgram";

		private readonly Dictionary<string, AnalyserResultType> defaultIds;

		public UnusedFunctionAnalyser()
		{
			defaultIds = new Dictionary<string, AnalyserResultType>();
			defaultIds.Add(UnusedFunction, AnalyserResultType.Suggestion | AnalyserResultType.Unused);
			defaultIds.Add(UnusedProgram, AnalyserResultType.Suggestion | AnalyserResultType.Unused);
		}

		public override IDictionary<string,AnalyserResultType> DefaultResultTypes
		{
			get
			{
				return defaultIds;
			}
		}

		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			if (sourceFile == null) throw new ArgumentNullException("sourceFile");

			// The per-id suppression flags are read once per file; suppression comments on each
			// routine are checked later in AnalyseFunction and AnalyseProgram.
			bool unusedProgram = IsSuppressed(UnusedProgram);
			bool unusedFunction = IsSuppressed(UnusedFunction);

			foreach (var func in sourceFile.GetFunctions())
			{
				if (func.IsModuleFunction)
					continue;

				// A null return type marks a program; anything else is a function, and each kind
				// has its own message id.
				if (func.ReturnType == null)
				{
					if (!unusedProgram)
						AnalyseProgram(func);
				}
				else
				{
					if (!unusedFunction)
						AnalyseFunction(func);
				}
			}
		}

		public override FileType GetAnalyserType()
		{
			return FileType.Src;
		}

		public override object Clone()
		{
			return new UnusedFunctionAnalyser();
		}

		/// <summary>
		/// Routines without an Id are skipped because the result is placed at the Id's line; it
		/// runs to ParsedToLine, and its length is the name length.
		/// </summary>
		private void AnalyseFunction(IKrlFunction function)
		{
			if (function.Id == null)
				return;

			if (IsSuppressed(function.Comment, UnusedFunction))
				return;

			if (IsCalled(function))
				return;

			var result = new AnalyserResult(this, UnusedFunction)
			{
				Line = function.Id.Line, EndLine = function.ParsedToLine, Length = function.Name.Length,
				Message = string.Format(AnalyserResources.UnusedFunction, function.Name), Path = function.GetPath(),
				Node = function
			};
			result.AddUserData("function", function);
			AddResult(result);
		}

		private void AnalyseProgram(IKrlFunction function)
		{
			if (function.Id == null)
				return;

			if (IsSuppressed(function.Comment, UnusedProgram))
				return;

			if (IsCalled(function))
				return;

			// The program message does not include the name. The path is the module's source path,
			// or the function's own path when it has no module.
			var result = new AnalyserResult(this, UnusedProgram)
			{
				Line = function.Id.Line, EndLine = function.ParsedToLine, Length = function.Name.Length,
				Message = AnalyserResources.UnusedProgram, Path = function.Module != null ? function.Module.SourcePath : function.GetPath(), Node = function
			};
			result.AddUserData("function", function);
			AddResult(result);
		}

		private bool IsCalled(IKrlFunction function)
		{
			return (IsCalledLocally(function) || IsCalledGlobally(function));
		}

		/// <summary>
		/// Looks for calls by name in every other routine of the enclosing Src, so a routine that
		/// only calls itself is still unused. Returns false when there is no enclosing Src.
		/// </summary>
		private static bool IsCalledLocally(IKrlFunction function)
		{
			var src = function.GetParentNode<Src>();
			if (src == null)
				return false;

			foreach (var func in src.GetFunctions().Where(f => !Equals(f, function)))
			{
				if (CallFinder.GetCalls(function.Name, func.Statements).Any())
					return true;
			}
			return false;
		}

		private bool IsCalledGlobally(IKrlFunction function)
		{
			if (function.Module == null)
				return false;

			if (!CanBeCalledFromOtherModule(function))
				return false;

			var srcs = function.Module.GetOtherModules(x => x.HasSourceFile()).Select(x => x.SourceFile);

			foreach (var src in srcs)
			{
				if (CallsFunction(src, function))
					return true;
			}
			return false;
		}

		/// <summary>
		/// A file that defines a routine with the same name would call its own version, so it is
		/// not counted as a caller.
		/// </summary>
		private static bool CallsFunction(ISourceFile potentialCaller, IKrlFunction function)
		{
			if (potentialCaller.GetFunction(function.Name) != null)
				return false;

			foreach (var func in potentialCaller.GetFunctions())
			{
				if (CallFinder.GetCalls(function.Name, func.Statements).Any())
					return true;
			}

			return false;
		}

		/// <summary>
		/// Only global and module functions can be called from other modules; all other routines
		/// are checked only within their own file.
		/// </summary>
		private bool CanBeCalledFromOtherModule(IKrlFunction function)
		{
			if (function.Global)
				return true;

			if (function.IsModuleFunction)
				return true;

			return false;
		}
	}
}
