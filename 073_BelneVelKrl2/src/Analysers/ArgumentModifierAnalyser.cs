using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Performs analysis of function arguments.
    /// </summary>
    public class ArgumentModifierAnalyser : BackgroundFileAnalyser
    {
        private const string ParameterModifierMissing = nameof(ParameterModifierMissing);
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentModifierAnalyser"/> class.
        /// </summary>
        public ArgumentModifierAnalyser()
        {
            this.defaultIds = 
                new Dictionary < string, AnalyserResultType>
                {
                    { ParameterModifierMissing, AnalyserResultType.Error}
                };
        }

        /// <summary>
        /// Gets the default IDs and their 
        /// <see cref="AnalyserResultType"/> used by analyser if not overridden by settings.
        /// </summary>
        /// <returns>
        /// A collection of the default result types.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => this.defaultIds;

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // A fresh instance is returned, so no results or state carry over to the copy.
            return new ArgumentModifierAnalyser();
        }

        /// <summary>
        /// Gets the type of the analyzer.
        /// </summary>
        /// <returns>Type of the analyzer.</returns>
        public override FileType GetAnalyserType()
        {
            // Runs on both source and sub files.
            return FileType.Src | FileType.Sub;
        }

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            // When the message is suppressed, the whole file walk is skipped.
            if (this.IsSuppressed(ParameterModifierMissing))
            {
                return;
            }

            foreach (var function in sourceFile.GetFunctions())
            {
                foreach (var parameter in function.ParameterDefinitions)
                {
                    // A null In means no direction modifier was written; any explicit value, in or
                    // out, passes.
                    if (!parameter.In.HasValue)
                    {
                        // Length spans only the parameter name, so the marker covers the
                        // identifier.
                        this.AddResult(new AnalyserResult(this, ParameterModifierMissing)
                                       {
                                           Line = parameter.Line,
                                           Column = parameter.Column,
                                           Length = parameter.Id.Name.Length,
                                           Path = parameter.GetPath(),
                                           Message = AnalyserResources.ParameterModifierMissing,
                                           Node = parameter
                                       });
                    }
                }
            }
        }
    }
}
