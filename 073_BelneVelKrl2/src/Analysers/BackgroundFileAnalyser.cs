/*
 * Routes one analysis run to a per-file hook: a data-file path goes to AnalyseDatFile with the
 * module's data file, any other path to AnalyseSourceFile with its source file. Analyse is sealed,
 * so subclasses override only the hooks they need.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
	public abstract class BackgroundFileAnalyser : BackgroundAnalyser
	{
		/// <exception cref="ArgumentNullException">Raised if <paramref name="module" /> is <see langword="null" />.</exception>
		public sealed override void Analyse(IKrlModule module, string filePath)
		{
			if (module == null)
				throw new ArgumentNullException(nameof(module));

			// ReSharper disable PossibleNullReferenceException
			if (filePath.IsDatFile())
			{
				// A data-file path never falls back to the source file; without a data file
				// nothing is analysed.
				if (module.HasDatFile())
					AnalyseDatFile(module.DatFile);
			}
			else if (module.HasSourceFile())
				AnalyseSourceFile(module.SourceFile);
			// ReSharper restore PossibleNullReferenceException
		}

		protected virtual void AnalyseDatFile([NotNull]IDatFile datFile)
		{

		}

		protected virtual void AnalyseSourceFile([NotNull] ISourceFile sourceFile)
		{
			
		}
	}
}
