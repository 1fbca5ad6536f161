namespace BelneVel.SafetyConfig.WorkVisualImpl.XmlImport
{
    using BelneVel.Common.ResourceAccess;
    using BelneVel.SafetyConfig.XmlImport;
    using BelneVel.SafetyConfig.XmlImport.DiffViewModel;
    using BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes;

    /// <summary>
    /// Model class for the SafetyConfig diff view, was used for import approach as well.
    /// </summary>
    public class DiffViewModel : DiffViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiffViewModel"/> class.
        /// </summary>
        /// <param name="data">The data that was parsed.</param>
        /// <param name="baseResources">The base resources.</param>
        /// <param name="applicationResources">The application resources.</param>
        /// <param name="xmlImportParameterSet">The parameter set used for the xml import.</param>
        public DiffViewModel(ParseResult data, IIndexedResourceAccessor baseResources, IIndexedResourceAccessor applicationResources, IXmlImportParameterSet xmlImportParameterSet)
            : base(data, baseResources, xmlImportParameterSet)
        {
            // Only the base resources go to the base class; the application resources are kept
            // here for the view.
            this.ApplicationResources = applicationResources;
        }

        /// <summary>
        /// Gets or sets the application resources.
        /// </summary>
        /// <value>The application resources that are contained in this DiffView.</value>
        public IIndexedResourceAccessor ApplicationResources { get; set; }
    }
}
