namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    #region

    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    /// <summary>
    ///     InspectionFunctionsBase object containing a list of inspection functions.
    /// </summary>
    /// <seealso cref="InspectionFunction" />
    public sealed class InspectionFunctionsSource
    {
        #region fields

        /// <summary>
        /// The sequence is stored as given and not copied, so a lazy enumerable is evaluated again
        /// each time InspectionFunctions is read.
        /// </summary>
        private readonly IEnumerable<InspectionFunction> inspectionFunctions;
        private readonly string sourceFullPath;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionsSource"/> class.
        /// </summary>
        /// <param name="sourceFullPath">The source full path.</param>
        /// <param name="inspectionFunctions">a list of inspection functions.</param>
        /// <exception cref="System.ArgumentException">sourceFullPath must not be null or empty</exception>
        /// <exception cref="System.ArgumentNullException">inspectionFunctions</exception>
        public InspectionFunctionsSource([NotNull] string sourceFullPath, [NotNull] IEnumerable<InspectionFunction> inspectionFunctions)
        {
            if (string.IsNullOrEmpty(sourceFullPath))
            {
                // Unlike the null check below, this exception does not name the parameter.
                throw new ArgumentException(@"sourceFullPath must not be null or empty");
            }

            if (inspectionFunctions == null)
            {
                throw new ArgumentNullException(nameof(inspectionFunctions));
            }

            this.sourceFullPath = sourceFullPath;
            this.inspectionFunctions = inspectionFunctions;
        }
        #endregion

        #region properties

        /// <summary>
        ///     Gets the list of inspection functions.
        /// </summary>
        public IEnumerable<InspectionFunction> InspectionFunctions => this.inspectionFunctions ?? Enumerable.Empty<InspectionFunction>();

        /// <summary>
        /// Gets the source full path.
        /// </summary>
        public string SourceFullPath => this.sourceFullPath;

        #endregion
    }
}
