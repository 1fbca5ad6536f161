/*
 * Reports type declarations whose name repeats, ignoring case, within a .dat declaration list or
 * within a single function. It also reports a function-level type whose name is already declared
 * in the module's .dat file. In each group of equal upper-cased names the first declaration is
 * kept and every later one is reported, and in functions that first one is checked against the
 * .dat file. All results pass through the private AddResult, which marks the whole declaration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    [System.Runtime.InteropServices.Guid("D54CA118-BC09-4218-AFB2-F7D2710039E5")]
    public class DuplicateTypeDeclarationAnalyser : BackgroundFileAnalyser
    {
        internal const string DuplicateTypeDeclaration = "DuplicateTypeDeclaration";

        private readonly Dictionary<string, AnalyserResultType> messageIds;

        public DuplicateTypeDeclarationAnalyser()
        {
            this.messageIds = new Dictionary<string, AnalyserResultType>()
            {
                { DuplicateTypeDeclaration, AnalyserResultType.Error },
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.messageIds;
            }
        }

        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        public override object Clone()
        {
            return new DuplicateTypeDeclarationAnalyser();
        }

        protected override void AnalyseDatFile(IDatFile datFile)
        {
            // A null file is treated as a caller error here, not as an empty result.
            if (datFile == null)
            {
                throw new ArgumentNullException(nameof(datFile));
            }

            if (this.IsSuppressed(DuplicateTypeDeclaration))
            {
                return;
            }

            // Grouping by upper-cased name makes Point and POINT the same type, and GroupBy keeps
            // source order, so Skip(1) leaves the first declaration unreported.
            foreach (IGrouping<string, ITypeDeclaration> grouping in datFile.DeclarationList.OfType<ITypeDeclaration>().GroupBy(x => x.Identifier.Name.ToUpperInvariant()))
            {
                foreach (ITypeDeclaration typeDeclaration in grouping.Skip(1))
                {
                    if (this.IsSuppressed(this.GetComment(typeDeclaration), DuplicateTypeDeclaration))
                    {
                        continue;
                    }

                    this.AddResult(typeDeclaration);
                }
            }
        }

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            if (this.IsSuppressed(DuplicateTypeDeclaration))
            {
                return;
            }

            foreach (IKrlFunction function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function);
            }
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            // Groups are formed per function, so the same type name in two different functions is
            // not compared here.
            foreach (IGrouping<string, ITypeDeclaration> grouping in function.Statements.OfType<ITypeDeclaration>().GroupBy(x => x.Identifier.Name.ToUpperInvariant()))
            {
                ITypeDeclaration[] typeDeclarations = grouping.ToArray();

                // Only the first declaration of each group is looked up in the .dat file; the
                // later ones are already reported below as repeats.
                this.AnalyseForDatFileDuplicate(function, typeDeclarations[0]);

                foreach (ITypeDeclaration typeDeclaration in typeDeclarations.Skip(1))
                {
                    if (this.IsSuppressed(this.GetComment(typeDeclaration), DuplicateTypeDeclaration))
                    {
                        continue;
                    }

                    this.AddResult(typeDeclaration);
                }
            }
        }

        private void AnalyseForDatFileDuplicate(IKrlFunction function, ITypeDeclaration primaryDeclaration)
        {
            // The null-conditional chain turns a missing module, .dat file or declaration list
            // into null, which makes the test false and reports nothing. A result needs a matching
            // type in the .dat list and no suppression in this declaration's comment.
            if (function?.Module?.DatFile?.DeclarationList?.GetTypeDeclaration<ITypeDeclaration>(primaryDeclaration.Identifier.Name) is null == false && !this.IsSuppressed(this.GetComment(primaryDeclaration), DuplicateTypeDeclaration))
            {
                this.AddResult(primaryDeclaration);
            }
        }

        private void AddResult(ITypeDeclaration typeDeclaration)
        {
            // The marked span runs from Column to EndColumn, so a declaration at columns 1 to 25
            // gives Length 24.
            AnalyserResult result = new AnalyserResult(this, DuplicateTypeDeclaration)
            {
                Line = typeDeclaration.Line,
                Column = typeDeclaration.Column,
                Length = typeDeclaration.EndColumn - typeDeclaration.Column,
                Message = string.Format(AnalyserResources.DuplicateTypeDeclaration, typeDeclaration.Identifier.Name),
                Path = typeDeclaration.GetPath(),
                Node = typeDeclaration
            };

            this.AddResult(result);
        }
    }
}
