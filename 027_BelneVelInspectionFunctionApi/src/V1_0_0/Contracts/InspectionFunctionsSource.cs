using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    /// <summary>
    ///     Holds a list of <see cref="InspectionFunction" />, may from a specific source.
    /// </summary>
    public sealed class InspectionFunctionsSource
    {
        private readonly IEnumerable<InspectionFunction> inspectionFunctions;

        private readonly string sourceFullPath;

        public InspectionFunctionsSource(
            [NotNull] string sourceFullPath,
            [NotNull] IEnumerable<InspectionFunction> inspectionFunctions)
        {
            // Empty is rejected as well as null. The exception carries no parameter name.
            if (string.IsNullOrEmpty(sourceFullPath))
            {
                throw new ArgumentException("sourceFullPath must not be null or empty");
            }

            if (inspectionFunctions == null)
            {
                throw new ArgumentNullException(nameof(inspectionFunctions));
            }

            this.sourceFullPath = sourceFullPath;
            // Kept as given, not copied, so a lazy sequence is re-run on each enumeration.
            this.inspectionFunctions = inspectionFunctions;
        }

        /// <summary>
        ///     Exposes a list of <see cref="InspectionFunction" />.
        /// </summary>
        public IEnumerable<InspectionFunction> InspectionFunctions
        {
            get => this.inspectionFunctions ?? Enumerable.Empty<InspectionFunction>();
        }

        /// <summary>
        ///     Exposes the full path to the file containing the <see cref="InspectionFunction" /> s.
        /// </summary>
        public string SourceFullPath
        {
            get
            {
                return this.sourceFullPath;
            }
        }
    }
}
