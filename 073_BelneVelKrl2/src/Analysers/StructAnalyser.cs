namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;
    using Interfaces;
    using ObjectModel;

    /// <summary>
    /// Analyser to detect errors in the use of variables of structure type.
    /// </summary>
    public class StructAnalyser : BackgroundAnalyser
    {
        /// <summary>
        /// Result ID and suppression key for unknown member names.
        /// </summary>
        internal const string UnknownStructMember = nameof(UnknownStructMember);

        /// <summary>
        /// Returned as DefaultResultTypes; one dictionary per instance, so every clone gets its
        /// own.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="StructAnalyser"/> class.
        /// </summary>
        public StructAnalyser()
        {
            this.defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { UnknownStructMember, AnalyserResultType.Error },
            };
        }

        /// <summary>
        /// Gets the default result types for this analyser.
        /// </summary>
        /// <returns>
        /// The default result types for this analyser.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes
        {
            get
            {
                return this.defaultIds;
            }
        }

        /// <summary>
        /// Analyses the specified src file.
        /// </summary>
        /// <param name="module">
        /// The module.
        /// </param>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        public override void Analyse(IKrlModule module, string filePath)
        {
            // Every identifier reference in the source file is checked, not only those inside
            // functions.
            foreach (var krlIdentifierReference in module.SourceFile.GetIdReferences())
            {
                this.AnalyzeIdReference(krlIdentifierReference.As<IdReference>());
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
            return FileType.Src;
        }

        /// <summary>
        /// Clone method of <see cref="StructAnalyser"/>.
        /// </summary>
        /// <returns>
        /// A new instance of <see cref="StructAnalyser"/>.
        /// </returns>
        public override object Clone()
        {
            return new StructAnalyser();
        }

        /// <summary>
        /// Walks a reference's member path, for example "a.b.c", and checks each part against the
        /// structure type reached so far.
        /// </summary>
        private void CheckAllPaths(IKrlIdentifierReference idReference, IKrlDataType variableType)
        {
            var visitedVariableType = variableType;
            // If the root variable's type is unknown, no part of the path can be checked.
            if (visitedVariableType.IsUnknown())
            {
                return;
            }

            for (var i = 0; i < idReference.Path.Count; i++)
            {
                var influencingPath = idReference.Path[i];

                // A part is checked only while the current type is a known structure; a path
                // through non-structure types is stepped over without findings.
                if (!visitedVariableType.IsUnknown() && visitedVariableType.IsStruc())
                {
                    var strucDeclaration = influencingPath.GetVisibleStrucDeclaration(visitedVariableType.GetName());
                    // When the structure declaration is not visible from this part, the rest of
                    // the path is left unchecked.
                    if (strucDeclaration == null)
                    {
                        return;
                    }

                    this.CheckIfPartExists(influencingPath, strucDeclaration);
                }

                // The type of the last part is never needed, so the walk stops before asking for
                // it.
                if (i == idReference.Path.Count - 1)
                {
                    return;
                }

                // The next part is checked against the type of this part. In "a.b.c", ".c" is
                // checked against the type of ".b".
                visitedVariableType = influencingPath.GetDataType();
            }
        }

        private void CheckIfPartExists(IKrlMemberPath pathPart, IKrlStrucDeclaration strucDeclaration)
        {
            var hasMember = false;
            foreach (var strucMember in strucDeclaration.Members)
            {
                // Member names are compared ignoring case with the current culture; the path part
                // name's leading dot is removed before comparing.
                if (strucMember.Identifiers.Any(item => item.Name.Equals(pathPart.Name.TrimStart(new[] { '.' }), StringComparison.CurrentCultureIgnoreCase)))
                {
                    hasMember = true;
                    break;
                }
            }

            if (!hasMember)
            {
                var result = new AnalyserResult(this, UnknownStructMember)
                {
                    Line = pathPart.Line,
                    Column = pathPart.Column,
                    Length = pathPart.Name.Length,
                    Message = string.Format(AnalyserResources.UnknownMember, pathPart.Name.TrimStart(new[] { '.' })),
                    Path = pathPart.GetPath(),
                    Node = pathPart,
                };
                this.AddResult(result);
            }
        }

        private void AnalyzeIdReference(IdReference idReference)
        {
            // A plain identifier with no member path has nothing to check.
            if (idReference.Path == null || idReference.Path.Count == 0)
            {
                return;
            }

            // Only references that resolve to variable declarations are checked; others are
            // ignored.
            if (idReference.GetDeclaration() is IVariableDeclaration variableDecl)
            {
                var strucRoot = variableDecl.Type;

                this.CheckAllPaths(idReference, strucRoot);
            }
        }
    }
}
