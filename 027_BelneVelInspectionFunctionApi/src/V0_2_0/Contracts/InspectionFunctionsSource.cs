using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// Holds the inspection functions found in one assembly, together with that assembly's full
    /// path.
    /// </summary>
    public sealed class InspectionFunctionsSource
    {
        #region Private Fields

        private readonly IEnumerable<InspectionFunction> inspectionFunctions;
        private readonly String sourceFullPath;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="InspectionFunctionsSource" /> class.
        /// </summary>
        /// <param name="sourceFullPath">The source full path.</param>
        /// <param name="inspectionFunctions">The inspection function resources.</param>
        /// <exception cref="ArgumentException">
        ///     Thrown if the property <see cref="InspectionFunctionsSource.SourceFullPath" />
        ///     is null or empty.
        /// </exception>
        /// <exception cref="ArgumentNullException">Thrown if argument is null or empty.</exception>
        public InspectionFunctionsSource([NotNull] String sourceFullPath, [NotNull] IEnumerable<InspectionFunction> inspectionFunctions)
        {
            // Both arguments are required, so the null fallback in InspectionFunctions is never
            // reached for an instance built by this constructor.
            if (String.IsNullOrEmpty(sourceFullPath))
            {
                throw new ArgumentException("sourceFullPath must not be null or empty");
            }

            if (inspectionFunctions == null)
            {
                throw new ArgumentNullException("inspectionFunctions");
            }

            this.sourceFullPath = sourceFullPath;
            // The sequence is stored without copying. A lazy sequence is re-enumerated on every
            // read.
            this.inspectionFunctions = inspectionFunctions;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        ///     Gets the inspection function resources.
        /// </summary>
        public IEnumerable<InspectionFunction> InspectionFunctions
        {
            get
            {
                return this.inspectionFunctions ?? Enumerable.Empty<InspectionFunction>();
            }
        }

        /// <summary>
        ///     Gets the source full path.
        /// </summary>
        public String SourceFullPath
        {
            get
            {
                return this.sourceFullPath;
            }
        }

        #endregion Public Properties
    }
}
