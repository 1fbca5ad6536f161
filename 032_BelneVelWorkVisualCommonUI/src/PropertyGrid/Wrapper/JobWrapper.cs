using BelneVel.Atoms;
using BelneVel.Atoms.Product;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Wrapper class for <see cref="IJob"/> objects.
    /// </summary>
    public class JobWrapper : Wrapper<IJob>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobWrapper"/>
        /// class.
        /// </summary>
        /// <param name="originalObject">Object to be wrapped.</param>
        public JobWrapper(IJob originalObject)
            : base(originalObject)
        {
        }

        /// <summary>
        /// Gets the <see cref="INamedDomainModule.DisplayName"/> of the original <see cref="IJob"/> object.
        /// </summary>
        public string ExecutionResource
        {
            get
            {
                // Read-only view of the resource's name; the resource cannot be changed from the
                // grid.
                return this.OriginalObject.ExecutionResource.DisplayName;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="IJob"/> contains a user defined Job or is using
        /// the default one.
        /// </summary>
        public bool UseUserDefinedJob
        {
            get
            {
                return this.OriginalObject.UseUserDefinedJob;
            }

            set
            {
                // Changes is flagged on every assignment, even when the value is unchanged.
                WVPropertyGridStatics.Changes = true;
                this.OriginalObject.UseUserDefinedJob = value;
            }
        }
    }
}
