/*
 * Builds the SAP input reader. It gathers the environment, mapping reader and parser provider,
 * either injected through the testing constructor or fetched lazily from the service provider. It
 * then checks that none is missing and hands them, with three parsers, to a new SapInputReader.
 * Fields set once stay set, so later GetReader calls reuse them.
 */
using System;

using BelneVel.AtomsServices;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;

namespace BelneVel.ProjectGenerator.Implementation
{
    /// <summary>
    /// Initial Service for Project generator.
    /// </summary>
    internal class InputReaderProvider : LightWeightService, IInputReaderProvider
    {
        /// <summary>
        /// These fields start null under the service constructor and are filled by InitServices on
        /// the first GetReader call.
        /// </summary>
        private IGeneratorEnvironment environment;
        private IMappingReader mappingReader;
        private IParserProvider parserProvider;

        /// <summary>
        /// Constructor for ServiceProvider horizon
        /// </summary>
        /// <param name="serviceProvider">provides all registered services</param>
        public InputReaderProvider(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        /// <summary>
        /// Constructor for testing in none ServiceProvider horizon
        /// </summary>
        /// <param name="serviceProvider">provides all registered services</param>
        /// <param name="environment">Generator Environment: Paths and more</param>
        /// <param name="mappingReader">Read and return Mappings</param>
        /// <param name="parserProvider">Parser and Parsing methods for input formats</param>
        internal InputReaderProvider(IServiceProvider serviceProvider, IGeneratorEnvironment environment,
                                     IMappingReader mappingReader, IParserProvider parserProvider) : base(serviceProvider)
        {
            // The testing constructor rejects null dependencies at once instead of leaving them
            // for CheckServices.
            this.environment = environment ?? throw new ArgumentNullException(nameof(environment));
            this.mappingReader = mappingReader ?? throw new ArgumentNullException(nameof(mappingReader));
            this.parserProvider = parserProvider ?? throw new ArgumentNullException(nameof(parserProvider));
        }

        /// <summary>
        /// Returns a named InputReader.
        /// </summary>
        /// <param name="name">currently: SAP is supported</param>
        public IInputReader GetReader(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (name == string.Empty)
            {
                throw new ArgumentException("Name must not be empty!", nameof(name));
            }

            // The comparison is case-sensitive, so only the exact text SAP is accepted.
            if (!"SAP".Equals(name))
            {
                throw new ArgumentException($"Reader with name {name} unknown!", nameof(name));
            }

            // Fills any still-null dependency before the check, so injected ones are kept and
            // service-provided ones are resolved only once.
            InitServices();

            CheckServices(environment, parserProvider, mappingReader);

            // Each parser is looked up by a fixed key and passed to the reader in this order.
            IParser dtmParser = parserProvider.GetParser("ATD");
            IParser simpleInputParser = parserProvider.GetParser("BSI");
            IParser simpleInputKrobParser = parserProvider.GetParser("BSIKRob");

            // Every call creates a new reader with its own FileSystemAccess; only the dependencies
            // are shared between readers.
            return new SapInputReader(ServiceProvider, environment, mappingReader, dtmParser, 
                                      simpleInputParser, simpleInputKrobParser, new FileSystemAccess());
        }

        private static void CheckServices(IGeneratorEnvironment environment, IParserProvider parserProvider,
                                          IMappingReader mappingReader)
        {
            // Collects the names of the missing services for the error message, prefixing each
            // later name with a comma.
            string names = string.Empty;

            if (environment == default(IGeneratorEnvironment))
            {
                names = nameof(IGeneratorEnvironment);
            }

            if (parserProvider == default(IParserProvider))
            {
                names += $", {nameof(IParserProvider)}";
            }

            if (mappingReader == default(IMappingReader))
            {
                names += $", {nameof(IMappingReader)}";
            }

            // Throws once, naming every missing service together, rather than stopping at the
            // first one found.
            if (environment == default(IGeneratorEnvironment) || parserProvider == default(IParserProvider) ||
                mappingReader == default(IMappingReader))
            {
                throw MessageHelper.CreateException(ExceptionSource.InputReader,
                                                    ProjectGeneratorErrorCode.ServiceNotFound,
                                                    names);
            }
        }

        private void InitServices()
        {
            // Without a service provider nothing is fetched, so null fields stay null and
            // CheckServices reports them.
            if (ServiceProvider == default(IServiceProvider))
            {
                return;
            }

            if (parserProvider == default(IParserProvider))
            {
                // GetService<T> results are stored as returned; a null here is reported by
                // CheckServices.
                parserProvider = ServiceProvider.GetService<IParserProvider>();
            }

            if (mappingReader == default(IMappingReader))
            {
                mappingReader = ServiceProvider.GetService<IMappingReader>();
            }

            if (environment == default(IGeneratorEnvironment))
            {
                environment = ServiceProvider.GetService<IGeneratorEnvironment>();
            }
        }
    }
}
