/*
 * Applies a merge plan to a destination DAT file model and returns the result in the type the
 * caller asks for. Execute runs each enabled step whose action is not None. A step that is
 * disabled or None is not run, but its children are searched the same way. The children of a step
 * that does run are never visited.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Compare
{
	class ModelMergeHandler : IMergeHandler
	{
		private readonly IDatFile destinationFile;

		public ModelMergeHandler(IDatFile destinationFile)
		{
			this.destinationFile = destinationFile;
		}

		public string Merge(IEnumerable<IMergeElementDescription> elementsToMerge)
		{
           return Merge<string>(elementsToMerge);
		}

		/// <summary>
		/// T may be the declaration list, the DAT file itself, or its KRL text. Any other type
		/// throws, but only after the steps have already run.
		/// </summary>
		public T Merge<T>(IEnumerable<IMergeElementDescription> elementsToMerge) where T : class
		{
			Execute(elementsToMerge);
			Type type = typeof(T);
			if (type == typeof(IDeclarationList) || type == typeof(DeclarationList))
			{
				return (T)(object)destinationFile.DeclarationList;
			}

			if (type == typeof(IDatFile) || type == typeof(IKrlFile))
			{
				return (T)(object)destinationFile;
			}

			if (type == typeof(string))
			{
				return (T)(object)destinationFile.ToKrl();
			}

			throw new NotSupportedException($"The expected type {type.FullName} is not supported");
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void Execute(IEnumerable<IMergeElementDescription> elementsToMerge)
		{
			foreach (IMergeElementDescription elementOfMerge in elementsToMerge)
			{
				if (elementOfMerge.Enabled && elementOfMerge.Action != MergeAction.None)
				{
					elementOfMerge.Execute();
				}
				else
				{
					Execute(elementOfMerge.ChildElements);
				}
			}
		}
	}

}
