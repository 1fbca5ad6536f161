namespace BelneVel.Krl2.Analysers
{
    using Contracts;
    using Interfaces;
    using ObjectModel;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Analyser to check for the only allowed usage of structure variables when all members have the type CHAR.
    /// </summary>
    public class StrucDeclarationAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// Result ID and suppression key; also stored as "messageId" in the result's user data.
        /// </summary>
        internal const string OnlyCharArrayAllowed = nameof(OnlyCharArrayAllowed);

        /// <summary>
        /// Initializes a new instance of the <see cref="StrucDeclarationAnalyser"/> class.
        /// </summary>
        public StrucDeclarationAnalyser()
        {
            this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                { OnlyCharArrayAllowed, AnalyserResultType.Error },
            };
        }

        /// <summary>
        /// Gets the default result types for this analyser.
        /// </summary>
        /// <returns>
        /// The default result types for this analyser.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        /// <summary>
        /// Analyses the specified module.
        /// </summary>
        /// <param name="module">
        /// The module.
        /// </param>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            // With the analyser-wide suppression on, neither source nor data declarations are
            // scanned.
            if (this.IsSuppressed(OnlyCharArrayAllowed))
            {
                return;
            }

            // A module with a source file has its function bodies scanned; its data file's
            // declarations are read when the data file is analysed or there is no source file.
            if (module.HasSourceFile())
            {
                foreach (var krlFunction in module.SourceFile.GetFunctions())
                {
                    this.AnalyseFunction(filePath, krlFunction);
                }
            }

            if (module.DatFile != null && (filePath.IsDatFile() || !module.HasSourceFile()))
            {
                foreach (var krlDeclaration in module.DatFile.DeclarationList)
                {
                    this.AnalyseDeclaration(filePath, krlDeclaration);
                }
            }
        }

        /// <summary>
        /// Returns the file type the analyser is targeted at.
        /// </summary>
        /// <returns>
        /// The file type or <see cref="FileType.None"/> for all file types.
        /// </returns>
        public override FileType GetAnalyserType()
        {
            return FileType.All;
        }

        /// <summary>
        /// Clone method of <see cref="StrucDeclarationAnalyser"/>.
        /// </summary>
        /// <returns>
        /// A new instance of <see cref="StrucDeclarationAnalyser"/>.
        /// </returns>
        public override object Clone()
        {
            return new StrucDeclarationAnalyser();
        }

        /// <summary>
        /// Local overload that builds the finding for one declared member identifier and hands it
        /// to the base AddResult.
        /// </summary>
        private void AddResult(string filePath, Id id)
        {
            if (this.IsSuppressed(GetComment(id), OnlyCharArrayAllowed))
            {
                return;
            }

            var result = new AnalyserResult(this, OnlyCharArrayAllowed)
            {
                Line = id.Line,
                Column = id.Column,
                Message = string.Format(AnalyserResources.OnlyCharArrayAllowed, id.ToKrl()),
                Length = id.EndColumn - id.Column,
                Path = filePath,
                Node = id,
            };

            // SuppressCommentLine, messageId and Root are read by consumers of the result through
            // these exact keys. Add throws if SuppressCommentLine already exists; the indexer
            // assignments overwrite.
            result.Userdata.Add("SuppressCommentLine", id.Line);
            result.Userdata["messageId"] = OnlyCharArrayAllowed;
            result.Userdata["Root"] = id;
            this.AddResult(result);
        }

        private void AnalyseDeclaration(string filePath, IKrlDeclaration declaration)
        {
            if (declaration is StrucDeclaration strucDeclaration)
            {
                this.AnalyzeStruc(strucDeclaration, filePath);
            }
        }

        private void AnalyseFunction(string filePath, IKrlFunction function)
        {
            foreach (var krlStatement in function.Statements)
            {
                this.AnalyzeStatement(krlStatement, filePath);
            }
        }

        /// <summary>
        /// Recurses through statement holders so that structure declarations nested in blocks are
        /// found.
        /// </summary>
        private void AnalyzeStatement(IKrlStatement statement, string filePath)
        {
            if (statement is IStatementHolder holder)
            {
                foreach (var innerStatement in holder.GetStatements())
                {
                    this.AnalyzeStatement(innerStatement, filePath);
                }
            }

            else if (statement is StrucDeclaration strucDeclaration)
            {
                this.AnalyzeStruc(strucDeclaration, filePath);
            }
        }

        /// <summary>
        /// Every identifier of a member whose type is an array of anything other than CHAR is
        /// reported separately; "INT A[2], B[3]" gives two findings.
        /// </summary>
        private void AnalyzeStruc(StrucDeclaration struc, string filePath)
        {
            foreach (var item in struc.Items)
            {
                foreach (var id in item.Items)
                {
                    if (item.Type is IKrlArrayType arrayDecl &&
                        !object.Equals(arrayDecl.ElementType, BaseDataType.Char))
                    {
                        this.AddResult(filePath, id);
                    }
                }
            }
        }
    }
}
