using System.Collections.Generic;
using System.Runtime.InteropServices;




namespace BelneVel.ProjectMerge.Utilities
{
    /// <summary>
    /// List of Template items with no members of its own; all behavior comes from
    /// List&lt;Template&gt;.
    /// </summary>
    [ComVisible(false)]
    public class TemplateCollection : List<Template>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateCollection"/> class.
        /// </summary>
        public TemplateCollection()
        {
        }

        #endregion
    }
}
