using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Represents a dependency on other KOP files (which are declared in MetaData.xml files).
    /// </summary>
    public class DependentOption
    {
        private readonly DependencyParser dependencyParser;

        /// <summary>
        /// The raw dependency text is kept as Data, and the parsed parts are read from the parser
        /// on demand.
        /// </summary>
        public DependentOption(string data)
        {
            Data = data;
            dependencyParser = new DependencyParser(data);
        }

        /// <summary>
        /// Gets the id of the KOP file referenced in the meta data file.
        /// </summary>
        public string Id { get { return this.dependencyParser.OptionPackageId; } }

        /// <summary>
        /// Gets the name of the KOP file referenced in the meta data file.
        /// </summary>
        public string Name { get { return this.dependencyParser.OptionPackageName; } }

        /// <summary>
        /// Gets the version of the referenced KOP file referenced in the meta data file.
        /// </summary>
        public string Version {get { return this.dependencyParser.VersionString; }}

        /// <summary>
        /// Gets the complete name of the referenced KOP in the meta data file.
        /// </summary>
        public string Data { get; private set; }
    }
}
