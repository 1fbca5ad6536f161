/*
 * Checks array accesses in KRL data and source files. For each symbol table entry it walks the
 * identifier's references and, where a reference sits inside an identifier reference, checks the
 * indices of the variable itself or of the last structure member in its path. It reports constant
 * indices outside the declared size and index counts that differ from the declared dimensions.
 * Data files check the one declaration-list symbol table and reject non-constant indices. Source
 * files check each function's symbol table and accept index expressions. File-level suppression is
 * read once per file into an AnalysisSettings value that is passed down every call.
 */
using BelneVel.Krl2.Analysers.Utils;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl2.Analysers
{
	/// <summary>
	/// Analyser for checkin the size of arrays.
	/// </summary>
	public class ArraySizeAnalyser : BackgroundFileAnalyser
	{
		/// <summary>
		/// These keys name the result types and are also used for suppression lookups. Non-constant
		/// index expressions are reported under InvalidArrayIndex too, not under a key of their
		/// own.
		/// </summary>
		internal const string InvalidArrayDimension = "InvalidArrayDimension";
		internal const string InvalidArrayIndex = "InvalidArrayIndex";

		/// <summary>
		/// Analyser for checkin the size of arrays.
		/// </summary>
		public ArraySizeAnalyser()
		{
			DefaultResultTypes = new Dictionary<string, AnalyserResultType>
			{
				{ InvalidArrayIndex, AnalyserResultType.Error },
				{ InvalidArrayDimension, AnalyserResultType.Error }
			};
		}

		/// <summary>
		/// Gets the default result types.
		/// </summary>
		/// <value>The default result types.</value>
		public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

		/// <summary>
		/// Gets the type of files this analyser is able to analyse.
		/// </summary>
		/// <returns>FileType.</returns>
		public override FileType GetAnalyserType()
		{
			return FileType.All;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object Clone()
		{
			return new ArraySizeAnalyser();
		}

		protected override void AnalyseDatFile(IDatFile datFile)
		{
			if (datFile == null)
			{
				throw new ArgumentNullException(nameof(datFile));
			}

			// AllowIndexerExpressions is false here, so ValidateExpressions reports every
			// non-constant index found in this file's references.
			var analysisSettings = new AnalysisSettings
			{
				IndexOutOfBoundsSuppressed = IsSuppressed(InvalidArrayIndex),
				InvalidArrayDimensionSuppressed = IsSuppressed(InvalidArrayDimension),
				AllowIndexerExpressions = false
			};

			AnalyseSymbolTable(datFile.DeclarationList.SymbolTable, analysisSettings);
		}

		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			if (sourceFile == null)
			{
				throw new ArgumentNullException(nameof(sourceFile));
			}

			var analysisSettings = new AnalysisSettings
			{
				IndexOutOfBoundsSuppressed = IsSuppressed(InvalidArrayIndex),
				InvalidArrayDimensionSuppressed = IsSuppressed(InvalidArrayDimension),
				AllowIndexerExpressions = true
			};

			// Each function owns its symbol table, so identifiers are resolved and checked per
			// function scope.
			foreach (IKrlFunction function in sourceFile.GetFunctions())
			{
				AnalyseSymbolTable(function.SymbolTable, analysisSettings);
			}
		}

		/// <summary>
		/// The dimension error starts at the first index. With no indices, or a null first index,
		/// it falls back to EndColumn - 1. For example, a reference ending at column 10 with no
		/// indices gives column 9, ComputeEndColumn gives 10, and the length is 1.
		/// </summary>
		private static int ComputeColumn(IHaveIndices idReference)
		{
			return idReference.Indices.FirstOrDefault()?.Column ?? idReference.EndColumn - 1;
		}

		private static int ComputeEndColumn(IHaveIndices idReference)
		{
			return idReference.Indices.LastOrDefault()?.EndColumn ?? idReference.EndColumn;
		}

		/// <summary>
		/// Indices are 1-based, so only 1..allowedSize is valid. With allowedSize 5, the values 0
		/// and 6 are out of bounds, while 1 and 5 are inside.
		/// </summary>
		private static bool IsOutOfBounds(int allowedSize, int value)
		{
			return value <= 0 || value > allowedSize;
		}

		private void AnalyseIdentifier(IdentifierInfo identifier, AnalysisSettings analysisSettings)
		{
			foreach (IKrlIdentifier reference in identifier.References)
			{
				// References with no enclosing IKrlIdentifierReference node are skipped.
				var usage = reference.GetParentNode<IKrlIdentifierReference>();

				if (usage != null)
				{
					AnalyseIdentifierReference(usage, identifier, analysisSettings);
				}
			}
		}

		private void AnalyseIdentifierReference(IKrlIdentifierReference usage, IdentifierInfo identifierInfo, AnalysisSettings analysisSettings)
		{
			// When the usage has a member path, only the last member's indices are checked,
			// against that member's StrucMemberInfo. If the member info cannot be resolved, the
			// bounds and dimension checks are skipped, but expression validation still runs.
			IKrlMemberPath member = usage.Path.LastOrDefault();

			if (member != null)
			{
				StrucMemberInfo memberInfo = identifierInfo.GetMemberInfo(member);

				if (memberInfo != null)
				{
					EnsureInsideArrayBounds(member, memberInfo, analysisSettings);
					EnsureValidDimensions(member, memberInfo, analysisSettings);
				}
			}
			else
			{
				EnsureInsideArrayBounds(usage, identifierInfo, analysisSettings);
				EnsureValidDimensions(usage, identifierInfo, analysisSettings);
			}

			ValidateExpressions(usage, analysisSettings);
		}

		private void AnalyseSymbolTable(ISymbolTable symbolTable, AnalysisSettings suppression)
		{
			foreach (SymbolTableEntry symbol in symbolTable)
			{
				foreach (IdentifierInfo identifier in IdentifierInfo.FromSymbolTableEntry(symbol))
				{
					AnalyseIdentifier(identifier, suppression);
				}
			}
		}

		/// <summary>
		/// A value of zero or below gets the lower-bound message. Any other value gets the
		/// upper-bound message, formatted with the allowed size.
		/// </summary>
		private string ComputeMessage(int allowedSize, int value)
		{
			return value <= 0 ? AnalyserResources.IndexOutOfLowerBound : string.Format(AnalyserResources.IndexOutOfUpperBound, allowedSize);
		}

		private void EnsureInsideArrayBounds(IHaveIndices idReferenceOrMember, IArrayInfo arrayInfo, AnalysisSettings analysisSettings)
		{
			// Besides the file-level setting, a suppression in the comment attached to this
			// reference turns off the bounds check for it alone.
			if (analysisSettings.IndexOutOfBoundsSuppressed || IsSuppressed(GetComment(idReferenceOrMember), InvalidArrayIndex))
			{
				return;
			}

			if (IsMarkedWithOnErrorProceed(idReferenceOrMember))
			{
				return;
			}

			// The loop stops at the smaller of the declared and written index counts, so a
			// mismatch never indexes past either list. The mismatch itself is reported by
			// EnsureValidDimensions.
			for (int i = 0; i < Math.Min(arrayInfo.Dimensions, idReferenceOrMember.Indices.Count); i++)
			{
				int allowedSize = arrayInfo.GetSize(i);

				// A size of zero or less, a null index, or a non-constant index skips the check.
				// For example, a dimension declared as 5 and used with the constant 6 yields an
				// upper-bound result spanning that index.
				if (allowedSize > 0 && idReferenceOrMember.Indices[i] != null && idReferenceOrMember.Indices[i].TryGetConstantInteger(out int usedValue) && IsOutOfBounds(allowedSize, usedValue))
				{
					IKrlAddition index = idReferenceOrMember.Indices[i];

					var result = new AnalyserResult(this, InvalidArrayIndex)
					{
						Line = index.Line,
						Column = index.Column,
						Message = ComputeMessage(allowedSize, usedValue),
						Length = index.EndColumn - index.Column,
						Path = index.GetPath(),
						Node = index
					};

					AddResult(result);
				}
			}
		}

		private void EnsureValidDimensions(IHaveIndices reference, IArrayInfo declaration, AnalysisSettings analysisSettings)
		{
			if (analysisSettings.InvalidArrayDimensionSuppressed)
			{
				return;
			}

			// A scalar used without indices has 0 dimensions and 0 indices and passes. An array
			// declared with 2 dimensions but used as A[1] is flagged, and the highlight runs from
			// the first to the last written index.
			if (declaration.Dimensions != reference.Indices.Count)
			{
				int column = ComputeColumn(reference);
				int endColumn = ComputeEndColumn(reference);

				var result = new AnalyserResult(this, InvalidArrayDimension)
				{
					Line = reference.Line,
					Column = column,
					Message = string.Format(AnalyserResources.InvalidArrayDimension, declaration.Dimensions),
					Length = endColumn - column,
					Path = reference.GetPath(),
					Node = reference
				};

				AddResult(result);
			}
		}

		private IHaveIndices GetIndexerOwner(IKrlIdentifierReference usage)
		{
			IKrlMemberPath member = usage.Path.LastOrDefault();

			// This makes the same choice as AnalyseIdentifierReference: the last member path if
			// there is one, otherwise the usage itself.
			return member ?? (IHaveIndices)usage;
		}

		private void ValidateExpressions(IKrlIdentifierReference usage, AnalysisSettings analysisSettings)
		{
			if (analysisSettings.AllowIndexerExpressions)
			{
				return;
			}

			IHaveIndices indexerOwner = GetIndexerOwner(usage);

			// Null indices are ignored. Each non-constant index produces its own result.
			foreach (IKrlAddition index in indexerOwner.Indices.Where(x => x != null))
			{
				if (!index.IsConstantInteger())
				{
					var result = new AnalyserResult(this, InvalidArrayIndex)
					{
						Line = index.Line,
						Column = index.Column,
						Message = AnalyserResources.ExpressionNotAllowed,
						Length = index.EndColumn - index.Column,
						Path = index.GetPath(),
						Node = index
					};

					AddResult(result);
				}
			}
		}

		/// <summary>
		/// The settings are built once per file and passed by value through the analysis methods.
		/// </summary>
		public struct AnalysisSettings
		{
			/// <summary>
			/// Gets or sets a value indicating whether indexer expressions are allowed.
			/// </summary>
			/// <value><c>true</c> if indexer expressions are allowed; otherwise, <c>false</c>.</value>
			public bool AllowIndexerExpressions { get; set; }

			/// <summary>
			/// Gets or sets a value indicating whether index out of bounds results are suppressed.
			/// </summary>
			/// <value><c>true</c> if index out of bounds results are suppressed; otherwise, <c>false</c>.</value>
			public bool IndexOutOfBoundsSuppressed { get; set; }

			/// <summary>
			/// Gets or sets a value indicating whether invalid array dimension results are suppressed.
			/// </summary>
			/// <value><c>true</c> if invalid array dimension results are suppressed; otherwise, <c>false</c>.</value>
			public bool InvalidArrayDimensionSuppressed { get; set; }
		}
	}
}
