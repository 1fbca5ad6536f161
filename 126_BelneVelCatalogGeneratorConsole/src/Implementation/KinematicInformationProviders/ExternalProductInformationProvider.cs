namespace BelneVel.CatalogGeneratorConsole.Implementation.KinematicInformationProviders
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    using JetBrains.Annotations;

    using BelneVel.CatalogGeneratorConsole.Interfaces;

    /// <summary>
    /// Class that implements the product information provider for external data sources
    /// </summary>
    /// <seealso cref="BelneVel.CatalogGeneratorConsole.Interfaces.IProductInformationProvider" />
    public class ExternalProductInformationProvider : IProductInformationProvider, IDisposable
    {
        /// <summary>
        /// Indicates whether this instance has already been disposed or not.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Indicates whether <see cref="Initialize()" /> has been called or not.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Regular expression to find whitespaces
        /// </summary>
        private readonly Regex whitespaces = new Regex(@"\s", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalProductInformationProvider" /> class.
        /// </summary>
        /// <param name="robotDataSource">The robot data source.</param>
        /// <param name="externalKinematicDataSource">The external kinematic data source.</param>
        /// <exception cref="ArgumentNullException">Input arguments are invalid. Are null.</exception>
        public ExternalProductInformationProvider([NotNull] string robotDataSource, [NotNull] string externalKinematicDataSource)
        {
            if (robotDataSource == null)
            {
                throw new ArgumentNullException("robotDataSource");
            }

            if (externalKinematicDataSource == null)
            {
                throw new ArgumentNullException("externalKinematicDataSource");
            }

            this.RobotDataSource = new FileInfo(robotDataSource);
            this.ExternalKinematicDataSource = new FileInfo(externalKinematicDataSource);
            // Robot lookups ignore case through the comparer, while the external table is ordinal
            // and relies on upper-cased keys instead.
            this.RobotsInformation = new Dictionary<string, KinematicInformation>(StringComparer.InvariantCultureIgnoreCase);
            this.ExternalKinematicsInformation = new Dictionary<string, KinematicInformation>();

            // This list is spelled differently from the one in the embedded provider ("Small
            // robots" versus "Small Robots").
            this.DefaultDirectories = new List<string>
                                      {
                                          "Small robots",
                                          "Low payload",
                                          "Medium payload",
                                          "High payload",
                                          "Heavy-duty"
                                      };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalProductInformationProvider" /> class.
        /// </summary>
        /// <param name="referenceDataSource">The robot data source.</param>
        /// <param name="lookupDataSource">The robot data lookup source.</param>
        /// <param name="externalKinematicDataSource">The external kinematic data source.</param>
        /// <exception cref="ArgumentNullException">Input arguments are invalid. Are null.</exception>
        public ExternalProductInformationProvider([NotNull] string referenceDataSource, [NotNull] string lookupDataSource, [NotNull] string externalKinematicDataSource) :
            this(referenceDataSource, externalKinematicDataSource)
        {
            // These checks run only after the chained constructor has already validated and used
            // two of the arguments, so only the lookupDataSource check can fail here.
            if (referenceDataSource == null)
            {
                throw new ArgumentNullException("referenceDataSource");
            }

            if (lookupDataSource == null)
            {
                throw new ArgumentNullException("lookupDataSource");
            }

            if (externalKinematicDataSource == null)
            {
                throw new ArgumentNullException("externalKinematicDataSource");
            }

            // When this property is set, Initialize translates the reference robot data through
            // the lookup data.
            this.LookupRobotDataSource = new FileInfo(lookupDataSource);
        }

        /// <summary>
        /// Gets the list of default directories where models can be placed if CreateSubDirectoryPerCategory is disabled.
        /// </summary>
        /// <value>
        /// The default directories.
        /// </value>
        public IList<string> DefaultDirectories { get; }

        /// <summary>
        /// Gets the FileInfo for the external kinematic data source.
        /// </summary>
        /// <value>
        /// The external kinematic data source.
        /// </value>
        public FileInfo ExternalKinematicDataSource { get; }

        /// <summary>
        /// Gets the FileInfo for the robot data source archive.
        /// </summary>
        /// <value>
        /// The robot data source.
        /// </value>
        public FileInfo RobotDataSource { get; }

        /// <summary>
        /// Gets or sets the FileInfo for the image source archive.
        /// </summary>
        /// <value>
        /// The image source.
        /// </value>
        public FileInfo ImageSource { get; set; }

        /// <summary>
        /// Gets the FileInfo for the lookup robot information archive.
        /// </summary>
        /// <value>
        /// The lookup robot data source.
        /// </value>
        public FileInfo LookupRobotDataSource { get; }

        /// <summary>
        /// Gets the external kinematics information.
        /// </summary>
        /// <value>
        /// The external kinematics information.
        /// </value>
        internal Dictionary<string, KinematicInformation> ExternalKinematicsInformation { get; }

        /// <summary>
        /// Gets the robots information.
        /// </summary>
        /// <value>
        /// The robots information.
        /// </value>
        internal Dictionary<string, KinematicInformation> RobotsInformation { get; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the kinematic information of the provided identifier
        /// </summary>
        /// <param name="identifier">Robot or external kinematic identifier</param>
        /// <returns>The <see cref="KinematicInformation" /> or <c>null</c> if not found</returns>
        /// <exception cref="ArgumentNullException">identifier is null or empty</exception>
        public KinematicInformation GetKinematicInformation(string identifier)
        {
            // Identifiers that are null, empty or whitespace-only are all rejected in the same
            // way, with ArgumentNullException.
            if (string.IsNullOrEmpty(identifier?.Trim()))
            {
                throw new ArgumentNullException("identifier");
            }

            this.Initialize();

            // A trailing voltage is removed before the lookup, so "KR 10 R1100 400" finds the
            // entry "KR 10 R1100".
            string materialName = GetMaterialNameWithoutVoltage(identifier);
            KinematicInformation kinematicInformation;
            // Robots are searched first, without regard to case; the external table is tried only
            // when no robot matches.
            if (!this.RobotsInformation.TryGetValue(materialName, out kinematicInformation) && !this.ExternalKinematicsInformation.TryGetValue(materialName.ToUpperInvariant(), out kinematicInformation))
            {
                return null;
            }

            return kinematicInformation;
        }

        /// <summary>
        /// Gets the kinematic information of all robots.
        /// </summary>
        /// <returns>The robots information</returns>
        public IEnumerable<KinematicInformation> GetKinematicInformations()
        {
            this.Initialize();
            // The returned collection is the live dictionary view, so it reflects any later
            // Initialize call.
            return this.RobotsInformation.Values;
        }

        /// <summary>
        /// Gets the material name (identifier) without voltage information
        /// </summary>
        /// <param name="trafoName">Name of the trafo</param>
        /// <returns>The material name</returns>
        internal static string GetMaterialNameWithoutVoltage(string trafoName)
        {
            if (string.IsNullOrEmpty(trafoName))
            {
                return trafoName;
            }

            var voltages = new[] { "230", "380", "400", "440", "480" };
            // Only a single whitespace followed by one of the listed voltages at the very end is
            // removed. For example, "KR 16 480" becomes "KR 16", while "KR 16 500" stays
            // unchanged.
            return new Regex(@"\s{1}(" + string.Join("|", voltages) + ")$").Replace(trafoName, string.Empty).Trim();
        }

        /// <summary>
        /// Reads the external kinematics information.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <exception cref="ArgumentNullException">value must not be null.</exception>
        internal static IEnumerable<KinematicInformation> ReadExternalKinematicInformation([NotNull] XDocument dataSource)
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            XElement kinematics = dataSource.Element("Kinematics");
            if (kinematics != null)
            {
                XElement externKinematics = kinematics.Element("ExternalKinematics");
                if (externKinematics != null)
                {
                    // Reading is deferred: the document is walked only while the caller
                    // enumerates, and missing Kinematics or ExternalKinematics elements give an
                    // empty sequence.
                    IEnumerable<XElement> kins = externKinematics.Descendants("ExternalKinematic");
                    foreach (XElement kin in kins)
                    {
                        yield return new KinematicInformation
                        {
                            TrafoName = GetElementValue(kin.Element("TrafoName"), string.Empty),
                            ArticleNumber = GetElementValue(kin.Element("ArticleNumber"), string.Empty)
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <exception cref="FileNotFoundException">A data source file does not exist.</exception>
        /// <exception cref="ArgumentNullException">
        /// Input data is invalid and cannot be processed - Input argument: dataSource is
        /// null.
        /// </exception>
        internal void Initialize()
        {
            if (this.initialized)
            {
                return;
            }

            // Unlike the embedded provider, a missing robot file here is an error rather than
            // being skipped.
            if (!this.RobotDataSource.Exists)
            {
                throw new FileNotFoundException("RobotDataSource file does not exists.", this.RobotDataSource.FullName);
            }

            // The table is cleared before loading, so a retry after a failed Initialize starts
            // from empty.
            this.RobotsInformation.Clear();
            IEnumerable<KinematicInformation> allKins = this.ReadRobotInformation(XDocument.Load(this.RobotDataSource.FullName));

            if (this.LookupRobotDataSource != null)
            {
                IEnumerable<KinematicInformation> lookupKins = this.ReadRobotInformation(XDocument.Load(this.LookupRobotDataSource.FullName));
                // Both sequences are materialized first, because they are lazy iterators over the
                // loaded documents.
                var translator = new KinematicInformationTranslator(allKins.ToList(), lookupKins.ToList());
                allKins = translator.Translate();
            }

            foreach (KinematicInformation kin in allKins)
            {
                KinematicInformation existing;
                // When a trafo name is duplicated, the first entry stays unless CanReplace prefers
                // the newer one.
                if (this.RobotsInformation.TryGetValue(kin.TrafoName, out existing))
                {
                    if (CanReplace(kin, existing))
                    {
                        this.RobotsInformation[kin.TrafoName] = kin;
                    }
                }
                else
                {
                    this.RobotsInformation[kin.TrafoName] = kin;
                }
            }

            // The robot table is already filled when this check runs, but initialized stays false,
            // so the next call loads everything again.
            if (!this.ExternalKinematicDataSource.Exists)
            {
                throw new FileNotFoundException("ExternalKinematicDataSource file does not exists.", this.ExternalKinematicDataSource.FullName);
            }

            this.ExternalKinematicsInformation.Clear();
            IEnumerable<KinematicInformation> externalKins = ReadExternalKinematicInformation(XDocument.Load(this.ExternalKinematicDataSource.FullName));
            foreach (KinematicInformation kin in externalKins)
            {
                // If a trafo name is empty, the empty string becomes the key. A null TrafoName
                // would throw here.
                this.ExternalKinematicsInformation[kin.TrafoName.ToUpperInvariant()] = kin;
            }

            this.initialized = true;
        }

        /// <summary>
        /// Reads the robot information.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns>The robot information</returns>
        /// <exception cref="ArgumentNullException">Input data is invalid and cannot be processed - Input argument: dataSource is null.</exception>
        internal IEnumerable<KinematicInformation> ReadRobotInformation([NotNull] XDocument dataSource)
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            XElement kinematics = dataSource.Element("Kinematics");
            if (kinematics != null)
            {
                IEnumerable<XElement> robots = kinematics.Descendants("Kinematic");
                foreach (XElement kin in robots)
                {
                    // The trafo name is looked up in the order KRC5, then KRC4, then KRC2; the
                    // first one that is not empty wins.
                    var tname = GetElementValue<string>(kin.Element("TrafoNameKRC5"), null);

                    if (string.IsNullOrEmpty(tname))
                    {
                        tname = GetElementValue(kin.Element("TrafoNameKRC4"), string.Empty);
                    }

                    if (string.IsNullOrEmpty(tname))
                    {
                        tname = GetElementValue(kin.Element("TrafoNameKRC2"), string.Empty);
                    }

                    var kinematic = new KinematicInformation
                                    {
                                        ArticleNumber = GetElementValue(kin.Element("MATNR"), string.Empty),
                                        MaterialName = GetElementValue(kin.Element("MAKTX"), string.Empty),
                                        Payload = GetElementValue(kin.Element("Payload"), -1.0),
                                        Range = GetElementValue(kin.Element("Reach"), -1.0),
                                        Folder = GetKinematicPath(kin),
                                        TrafoName = tname.TrimStart('#'),
                                        NumberOfAxes = GetElementValue(kin.Element("NumberAxes"), 0),
                                        NumberOfAxesControlled = GetElementValue(kin.Element("NumberAxesControlled"), 0),
                                        Reach = GetElementValue(kin.Element("Reach"), 0.0),
                                        Class = GetClass(kin),
                                        Series = GetSeries(kin),
                                        ProductFamily = GetProductFamily(kin),
                                        KinematicType = GetElementValue(kin.Element("KinematicType"), string.Empty),
                                        Environment = this.GetEnvironment(kin.Element("Environment"))
                                    };

                    kinematic.MaterialName = this.Normalize(kinematic.MaterialName); // Some material names contain multiple whitespaces.
                    kinematic.Class = ReplaceRedundantWords(kinematic.Class);
                    kinematic.Series = ReplaceRedundantWords(kinematic.Series);
                    kinematic.ProductFamily = ReplaceRedundantWords(kinematic.ProductFamily);

                    yield return kinematic;
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
        ///     resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;
        }

        /// <summary>
        /// Determines whether the candidate can replace the provided existing candidate.
        /// </summary>
        /// <param name="candidate">the candidate</param>
        /// <param name="existing">the existing candidate</param>
        /// <returns><c>true</c> if candidate can replace existing, <c>false</c> otherwise.</returns>
        private static bool CanReplace(KinematicInformation candidate, KinematicInformation existing)
        {
            // Given two entries with the same trafo name, the one with the shorter material name
            // wins, but only while the existing entry is not a Default-environment entry.
            var candidateIsShorter = candidate.MaterialName.Length < existing.MaterialName.Length;
            var existingHasDefaultEnvironment = existing.Environment.HasFlag(KinematicEnvironment.Default);
            // The non-short-circuit & has the same result as && for these two bool values.
            return !existingHasDefaultEnvironment & candidateIsShorter;
        }

        /// <summary>
        /// Gets the class name of the kinematic, e.g. "High payload".
        /// </summary>
        /// <param name="kinematic">the kinematic</param>
        /// <returns>the class name</returns>
        private static string GetClass(XElement kinematic)
        {
            // The class is the Name attribute three levels up (Kinematic -> family -> series ->
            // class). Any missing level gives null.
            return kinematic.Parent?.Parent?.Parent?.Attribute("Name")?.Value;
        }

        /// <summary>
        /// Gets the value of the provided element. If element equals null, the provided valueIfNull will be returned.
        /// </summary>
        /// <typeparam name="T">the result type</typeparam>
        /// <param name="element">the element</param>
        /// <param name="valueIfNull">default value</param>
        /// <returns>value of element or default</returns>
        private static T GetElementValue<T>(XElement element, T valueIfNull)
        {
            // A missing element and an empty element both give the default value.
            if (string.IsNullOrEmpty(element?.Value))
            {
                return valueIfNull;
            }

            if (typeof(T).IsEnum)
            {
                // Enum names are matched without regard to case; an unknown name throws
                // ArgumentException.
                return (T)Convert.ChangeType(Enum.Parse(typeof(T), element.Value, true), typeof(T));
            }

            // The invariant culture makes "12.5" parse the same way on every machine. A value that
            // cannot be converted throws FormatException instead of returning the default.
            object value = Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
            if (value != null)
            {
                return (T)value;
            }

            return valueIfNull;
        }

        /// <summary>
        /// Gets the kinematic path.
        /// </summary>
        /// <param name="kinematic">the kinematic</param>
        /// <returns>The path of the kinematic</returns>
        private static string GetKinematicPath(XElement kinematic)
        {
            if (kinematic == null)
            {
                return string.Empty;
            }

            var c = GetClass(kinematic);
            c = ReplaceRedundantWords(c);
            var s = GetSeries(kinematic);
            s = ReplaceRedundantWords(s);
            var p = GetProductFamily(kinematic);
            p = ReplaceRedundantWords(p);

            // With class "High payload", series "KR QUANTEC" and family "KR 120", the result is
            // "High payload\KR QUANTEC\KR 120". A null part makes Path.Combine throw.
            return Path.Combine(c, Path.Combine(s, p));
        }

        /// <summary>
        /// Gets the product family of the kinematic.
        /// </summary>
        /// <param name="kinematic">the kinematic</param>
        /// <returns>the product family</returns>
        private static string GetProductFamily(XElement kinematic)
        {
            return kinematic.Parent?.Attribute("Name")?.Value;
        }

        /// <summary>
        /// Gets the series of the kinematic
        /// </summary>
        /// <param name="kinematic">the kinematic</param>
        /// <returns>the series</returns>
        private static string GetSeries(XElement kinematic)
        {
            return kinematic.Parent?.Parent?.Attribute("Name")?.Value;
        }

        /// <summary>
        /// Replaces the redundant words of categories.
        /// </summary>
        /// <param name="candidate">the candidate</param>
        /// <returns>result without redundant words</returns>
        private static string ReplaceRedundantWords(string candidate)
        {
            // A trailing parenthesized part is removed first, and then the literal words, all
            // case-sensitive. For example, "High payload class (2)" becomes "High payload". A null
            // candidate throws.
            return Regex.Replace(candidate, @"\(.+\)$", string.Empty)
                .Replace("category", string.Empty)
                .Replace("Product Family", string.Empty)
                .Replace("Product family", string.Empty)
                .Replace("class", string.Empty)
                .Trim();
        }

        /// <summary>
        /// Gets an enum of well known environment combinations <see cref="KinematicEnvironment"/> for the prvided kinematic environment xml element.
        /// </summary>
        /// <param name="environmentElement">the environment xml element</param>
        /// <returns>a value for the registered combination or <see cref="KinematicEnvironment.None"/> if not preregistered.</returns>
        private KinematicEnvironment GetEnvironment(XElement environmentElement)
        {
            if (environmentElement.Name != "Environment")
            {
                throw new ArgumentException("Invalid or unknown XML element");
            }

            var environments = environmentElement.Elements().ToList();
            var kinematicEnvironment = KinematicEnvironment.None;
            for (int i = 0; i < environments.Count; i++)
            {
                var environment = environments.ElementAt(i);
                if (i == 0)
                {
                    // The first child starts the value; every later child is ORed in, which treats
                    // KinematicEnvironment as a flags enum. With no children the result stays
                    // None.
                    kinematicEnvironment = this.ParseEnvironment(environment.Value);
                }
                else
                {
                    kinematicEnvironment = kinematicEnvironment | this.ParseEnvironment(environment.Value);
                }
            }

            return kinematicEnvironment;
        }

        /// <summary>
        /// Normalizes the provided element. Replaces each whitespace character with a single space.
        /// </summary>
        /// <param name="candidate">the value</param>
        /// <returns>normalized value</returns>
        private string Normalize(string candidate)
        {
            // Each single whitespace character becomes one space, so runs of whitespace are not
            // merged: two tabs become two spaces.
            return this.whitespaces.Replace(candidate, " ");
        }

        /// <summary>
        /// Parses the provided value and returns the matching <see cref="KinematicEnvironment"/>.
        /// </summary>
        /// <param name="value">the value</param>
        /// <returns>the matching enum vavlue</returns>
        /// <exception cref="ArgumentOutOfRangeException">Unknown environment</exception>
        private KinematicEnvironment ParseEnvironment(string value)
        {
            // Matching is by prefix and ignores case, so "Standard (IP65)" counts as Default. The
            // checks are tried in order and the first match wins.
            if (value.StartsWith("Standard", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Default;
            }

            if (value.StartsWith("Cleanroom", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Cleanroom;
            }

            if (value.StartsWith("Waterproof", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Waterproof;
            }

            // Both spellings are accepted and map to the same value.
            if (value.StartsWith("Hygenic Machine", StringComparison.InvariantCultureIgnoreCase) || value.StartsWith("Hygienic Machine", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.HygenicMachine;
            }

            if (value.StartsWith("Explosion-proof", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.ExplosionProofZone;
            }

            if (value.StartsWith("Special Connection", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.SpecialConnection;
            }

            if (value.StartsWith("Foundry", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Foundry;
            }

            if (value.StartsWith("Food", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Food;
            }

            if (value.StartsWith("High Protection", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.HighProtection;
            }

            if (value.StartsWith("Arctic", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Arctic;
            }

            if (value.StartsWith("Washdown", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Washdown;
            }

            if (value.StartsWith("Medical", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Medical;
            }

            // Any value that matches no prefix aborts reading the whole robot file.
            throw new ArgumentOutOfRangeException(value + " is not in range.");
        }
    }
}
