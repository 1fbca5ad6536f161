namespace BelneVel.SafetyConfig.WorkVisualImpl.Print
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Documents;
    using System.Windows.Media.Imaging;

    using BelneVel.Common.ResourceAccess;
    using BelneVel.Interfaces.PrintManager;

    /// <summary>
    /// Defines a print configuration session.
    /// </summary>
    public class PrintConfigurationSession : IPrintableDocument
    {
        /// <summary>
        ///  Holds the PrintFlow Document Factory.
        /// </summary>
        private readonly IPrintFlowDocumentFactory printFlowDocumentFactory;

        /// <summary>
        /// Holds the PrintList Factory
        /// </summary>
        private readonly IPrintListFactory printListFactory;

        /// <summary>
        /// Holds the Resources.
        /// </summary>
        private readonly IIndexedResourceAccessor resources;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintConfigurationSession" /> class.
        /// </summary>
        /// <param name="printFlowDocumentFactory">Holds the PrintFlowDocument factory.</param>
        /// <param name="printListFactory">Holds the PrintList factory.</param>
        /// <param name="resources">Holds the resources.</param>
        public PrintConfigurationSession(IPrintFlowDocumentFactory printFlowDocumentFactory, IPrintListFactory printListFactory, IIndexedResourceAccessor resources)
        {
            // All three dependencies are required, because the properties below use them without
            // null checks.
            if (printFlowDocumentFactory == null)
            {
                throw new ArgumentNullException(nameof(printFlowDocumentFactory));
            }

            if (printListFactory == null)
            {
                throw new ArgumentNullException(nameof(printListFactory));
            }

            if (resources == null)
            {
                throw new ArgumentNullException(nameof(resources));
            }

            this.printFlowDocumentFactory = printFlowDocumentFactory;
            this.printListFactory = printListFactory;
            this.resources = resources;
        }

        /// <inheritdoc />
        public string DisplayName => this.resources.Strings["PrintConfigurationDisplayName"];

        /// <inheritdoc />
        public FlowDocument Document => new Lazy<FlowDocument>(() => this.printFlowDocumentFactory.Create(this.printListFactory.Create())).Value;

        /// <inheritdoc />
        public BitmapSource Icon => new Lazy<BitmapSource>(() => new BitmapImage(new Uri("pack://application:,,,/BelneVel.SafetyConfig.ViewModel;component/ViewModel/Images/WindowSafetyConfig.ico"))).Value;

        /// <inheritdoc />
        public IEnumerable<IPrintableDocument> Documents => new List<IPrintableDocument>(0);

        /// <inheritdoc />
        public bool IsAppendix => true;

        /// <inheritdoc />
        public bool PrintHeaderAndFooter => true;

        /// <inheritdoc />
        public string Title => this.resources.Strings["PrintConfigurationDisplayName"];
    }
}
