using BelneVel.Atoms;
using BelneVel.Atoms.Actions;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Wrapper class for <see cref="IExecutePathStatement"/> objects.
    /// </summary>
    public class ExecutePathStatementWrapper : Wrapper<IExecutePathStatement>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutePathStatementWrapper"/>
        /// class.
        /// </summary>
        /// <param name="originalObject">Object to be wrapped.</param>
        public ExecutePathStatementWrapper(IExecutePathStatement originalObject)
            : base(originalObject)
        {
        }

        /// <summary>
        /// Gets the <see cref="INamedDomainModule.DisplayName"/> of the path of the original <see cref="IExecutePathStatement"/> object.
        /// </summary>
        public string Path
        {
            get
            {
                // Read-only, so the grid shows the path's name but cannot rename the path from
                // here.
                return this.OriginalObject.Path.DisplayName;
            }
        }
    }
}
