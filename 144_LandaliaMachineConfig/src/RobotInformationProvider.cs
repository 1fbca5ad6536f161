/*
 * Answers robot catalog queries from an XML data file and a zip archive of images, both read on
 * the first query that needs them. Initialize turns every Kinematic element into a
 * ProductInformation, keeps those with a display name, and extracts the archive into a new
 * temporary folder; later calls reuse both. Identifiers are matched against trafo names, display
 * names and article numbers after leading '#' characters and a trailing voltage are removed.
 * Images are found by article number without hyphens, while icons come from embedded resources
 * chosen by machine class. Dispose deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Io;
using JetBrains.Annotations;

namespace Landalia.MachineConfig
{
    public class RobotInformationProvider : IProductInformationProvider, IDisposable
    {
        /// <summary>
        /// Matches one whitespace character; Normalize replaces each with a plain space without
        /// collapsing runs, so a tab becomes one space while two spaces stay two.
        /// </summary>
        public static readonly Regex Whitespaces = new Regex("\\s", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private readonly IFileInfo dataSource;
        private readonly IFileInfo imageSource;

        /// <summary>
        /// Filled by Initialize and cleared before each load. Queries return these same objects,
        /// not copies.
        /// </summary>
        private readonly List<ProductInformation> robots;

        private bool disposed;
        /// <summary>
        /// Temporary folder with the extracted image archive; null until Initialize creates it, and
        /// deleted by Dispose.
        /// </summary>
        private DirectoryInfo images;
        /// <summary>
        /// Set only after both the XML load and the archive extraction succeed, so a failed load is
        /// attempted again on the next query.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Nothing is read here. The files are opened by Initialize, so a missing data file shows
        /// up as FileNotFoundException on the first data query, not at construction.
        /// </summary>
        public RobotInformationProvider(IFileInfo dataSource, IFileInfo imageSource)
        {
            this.dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            this.imageSource = imageSource ?? throw new ArgumentNullException(nameof(imageSource));

            this.robots = new List<ProductInformation>();
        }

        public RobotInformationProvider(string dataSource, [NotNull] string imageSource)
            : this(new FileInfoProxy(dataSource), new FileInfoProxy(imageSource))
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Throws on a blank identifier. Returns true only when the archive folder exists, the
        /// identifier matches a robot, and one matched article number without hyphens names a file
        /// there.
        /// </summary>
        public bool HasImage(string identifier)
        {
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(identifier));
            }

            Initialize();

            if (!images.Exists)
            {
                return false;
            }

            if (HasProductInformation(identifier))
            {
                // E.g. article number "0000-123-456" becomes "0000123456", and the folder is
                // searched for "0000123456.*".
                var serials = this.GetProductInformation(identifier).Select(i => i.ArticleNumber.Replace("-", string.Empty));

                // This accepts only the exact base name "12345678.*", the same pattern GetImage
                // uses.
                return serials.SelectMany(serial => images.GetFiles(serial + ".*")).Any();
            }

            return false;
        }

        /// <summary>
        /// Returns the bytes of the first file found for the first matched article number that has
        /// one. The format is the extension including its dot, e.g. ".png". Throws
        /// InvalidOperationException when HasImage is false.
        /// </summary>
        public byte[] GetImage(string identifier, out string format)
        {
            Initialize();

            if (this.HasImage(identifier))
            {
                var serials = this.GetProductInformation(identifier).Select(i => i.ArticleNumber.Replace("-", string.Empty));

                foreach (var serial in serials)
                {
                    var image = images.GetFiles(serial + ".*").FirstOrDefault();

                    if (image != null)
                    {
                        format = Path.GetExtension(image.Name);
                        return image.OpenRead().ReadAllBytes();
                    }
                }
            }

            throw new InvalidOperationException("Product does not contain image");
        }

        /// <summary>
        /// Every identifier is reported as having an icon, so GetIcon picks its icon from the
        /// machine class alone.
        /// </summary>
        public bool HasIcon(string identifier)
        {
            return true;
        }

        public bool HasIcon(string identifier, MachineClass machineClass)
        {
            return this.HasIcon(identifier);
        }

        public Stream GetIcon(string identifier)
        {
            return GetIcon(identifier, MachineClass.Unknown);
        }

        /// <summary>
        /// Delta, Scara and Portal get their own embedded icons; every other class, Unknown
        /// included, gets Machine.ico. A missing resource raises MissingManifestResourceException.
        /// </summary>
        public Stream GetIcon(string identifier, MachineClass machineClass)
        {
            var assembly = this.GetType().Assembly;

            if (this.HasIcon(identifier, machineClass))
            {
                if (machineClass == MachineClass.Delta)
                {
                    return GetEmbeddedResource(assembly, "Resources.Delta.ico");
                }

                if (machineClass == MachineClass.Scara)
                {
                    return GetEmbeddedResource(assembly, "Resources.Scara.ico");
                }

                if (machineClass == MachineClass.Portal)
                {
                    return GetEmbeddedResource(assembly, "Resources.KRxxL.ico");
                }

                return GetEmbeddedResource(assembly, "Resources.Machine.ico");
            }

            return GetEmbeddedResource(assembly, "Resources.DefaultMachine.ico");
        }

        /// <summary>
        /// Uses the same predicate as GetProductInformation; both need to change together or the
        /// two methods will disagree.
        /// </summary>
        public bool HasProductInformation(string identifier)
        {
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(identifier));
            }

            Initialize();

            // For "#R10 C 400", the first form is "R10 C 400" and the second "R10 C". Trafo names
            // are compared with both forms; display names and article numbers only with the
            // second.
            var identifierWithVoltage = GetMaterialNameWithoutPrefix(identifier);
            var identifierWithoutVoltage = GetMaterialNameWithoutVoltage(identifier);

            return
                this.robots.Any(
                    robot =>
                        robot.HasTrafoName(identifierWithoutVoltage) ||
                        string.Equals(robot.DisplayName, identifierWithoutVoltage,
                                      StringComparison.
                                          InvariantCultureIgnoreCase) ||
                        string.Equals(robot.ArticleNumber, identifierWithoutVoltage,
                                      StringComparison.
                                          InvariantCultureIgnoreCase) ||
                        robot.HasTrafoName(identifierWithVoltage));
        }

        /// <summary>
        /// Blank identifiers throw at the call, since this is not an iterator. The returned query
        /// is deferred, so it filters the list again on each enumeration and may yield several
        /// robots.
        /// </summary>
        public IEnumerable<ProductInformation> GetProductInformation(string identifier)
        {
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(identifier));
            }

            Initialize();

            var identifierWithVoltage = GetMaterialNameWithoutPrefix(identifier);
            var identifierWithoutVoltage = GetMaterialNameWithoutVoltage(identifier);

            return from robot in this.robots
                   where robot.HasTrafoName(identifierWithoutVoltage) ||
                         string.Equals(robot.DisplayName, identifierWithoutVoltage, StringComparison.InvariantCultureIgnoreCase) ||
                         string.Equals(robot.ArticleNumber, identifierWithoutVoltage, StringComparison.InvariantCultureIgnoreCase) ||
                         robot.HasTrafoName(identifierWithVoltage)
                   select robot;
        }

        /// <summary>
        /// On explicit disposal, deletes the extracted image folder with its contents. Repeated
        /// calls do nothing, and the loaded robot list is left as it is.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing && this.images != null && this.images.Exists)
                {
                    this.images.Delete(true);
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Takes the first manifest resource whose full name ends with the given suffix, so
        /// "Resources.Delta.ico" matches whatever namespace prefix it has.
        /// </summary>
        private static Stream GetEmbeddedResource(Assembly assembly, string resourceName)
        {
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(resourceName));

            if (resource != null)
            {
                return assembly.GetManifestResourceStream(resource);
            }

            throw new MissingManifestResourceException(resourceName);
        }

        /// <summary>
        /// ORs together the environment of each child element, so children "Standard" and
        /// "Cleanroom" give Default | Cleanroom, and no children give None. A differently named
        /// element raises ArgumentException, and an unknown child value raises from
        /// ParseEnvironment.
        /// </summary>
        private static KinematicEnvironment GetEnvironment(XElement environmentElement)
        {
            if (environmentElement.Name != "Environment")
            {
                throw new ArgumentException("Invalid or unknown XML element");
            }

            var elements = environmentElement.Elements().ToList();
            var environment = KinematicEnvironment.None;

            for (var i = 0; i < elements.Count; i++)
            {
                var variantElement = elements.ElementAt(i);
                if (i == 0)
                {
                    environment = ParseEnvironment(variantElement.Value);
                }
                else
                {
                    environment |= ParseEnvironment(variantElement.Value);
                }
            }

            return environment;
        }

        /// <summary>
        /// Removes one whitespace character plus a listed voltage at the very end, then the '#'
        /// prefix and outer whitespace: "#R10 C 400" becomes "R10 C". "R10 C_400" keeps its suffix
        /// because the pattern needs whitespace before the digits. Null or empty input is returned
        /// unchanged.
        /// </summary>
        private static string GetMaterialNameWithoutVoltage(string trafoName)
        {
            if (string.IsNullOrEmpty(trafoName))
            {
                return trafoName;
            }

            var voltages = new[] {"230", "380", "400", "440", "480"};

            return
                GetMaterialNameWithoutPrefix(
                    new Regex(string.Format(@"\s{{1}}({0})$", string.Join("|", voltages))).Replace(trafoName,
                                                                                                  string.Empty));
        }

        /// <summary>
        /// Removes all leading '#' characters, then surrounding whitespace: "## R10" becomes "R10".
        /// </summary>
        private static string GetMaterialNameWithoutPrefix(string trafoName)
        {
            return trafoName.TrimStart('#').Trim();
        }

        /// <summary>
        /// Maps one Kinematic element to a ProductInformation. Absent text elements leave null,
        /// absent or empty numeric elements leave null through TryGetValue, and non-numeric text
        /// throws. Leading '#' characters are stripped from trafo names so they compare with
        /// identifiers cleaned the same way.
        /// </summary>
        private static ProductInformation GetProductInformation(XElement kinematic)
        {
            double payload, range;
            int axes, controlledAxes;
            double reach, weight;

            var productInformation = new ProductInformation
                                      {
                                          TrafoNameKrc2 =
                                              kinematic.Element("TrafoNameKRC2")
                                                  ?.Value.TrimStart('#'),
                                          TrafoNameKrc4 =
                                              kinematic.Element("TrafoNameKRC4")
                                                  ?.Value.TrimStart('#'),
                                          TrafoNameKrc5 =
                                              kinematic.Element("TrafoNameKRC5")
                                                  ?.Value.TrimStart('#'),
                                          Category =
                                              ReplaceRedundantWords(
                                                  kinematic.Element("Class")?.Value),
                                          Series =
                                              ReplaceRedundantWords(
                                                  kinematic.Element("Series")?.Value),
                                          Family =
                                              ReplaceRedundantWords(
                                                  kinematic.Element("ProductFamily")
                                                      ?.Value),
                                          ArticleNumber = kinematic.Element("MATNR")?.Value,
                                          DisplayName =
                                              Normalize(
                                                  kinematic.Element("MAKTX")?.Value),
                                          Payload =
                                              TryGetValue(kinematic, "Payload", out payload)
                                                  ? payload
                                                  : new double?(),
                                          Range =
                                              TryGetValue(kinematic, "Reach", out range)
                                                  ? range
                                                  : new double?(),
                                          AxesCount =
                                              TryGetValue(kinematic, "NumberAxes", out axes)
                                                  ? axes
                                                  : new int?(),
                                          Reach =
                                              TryGetValue(kinematic, "Reach", out reach)
                                                  ? reach
                                                  : new double?(),
                                          Weight =
                                              TryGetValue(kinematic, "Weight", out weight)
                                                  ? weight
                                                  : new double?(),
                                          KinematicType =
                                              kinematic.Element("KinematicType")
                                                  ?.Value,
                                          Environment =
                                              GetEnvironment(kinematic.Element("Environment")),
                                          NumberOfAxesControlled =
                                              TryGetValue(
                                                  kinematic,
                                                  "NumberControlledAxes",
                                                  out controlledAxes)
                                                  ? controlledAxes
                                                  : new int?()
                                      };

            var information = productInformation;

            // Path is set only when a category exists; "Articulated", "Alpha" and "Small" give
            // "Articulated\Alpha\Small" with the platform separator.
            if (!string.IsNullOrWhiteSpace(information.Category))
            {
                information.Path = Path.Combine(
                    information.Category,
                    information.Series,
                    information.Family);
            }

            return information;
        }

        private static string Normalize(string candidate)
        {
            return Whitespaces.Replace(candidate, " ");
        }

        /// <summary>
        /// Matches by case-insensitive prefix in the listed order, so "Cleanroom ISO 5" maps to
        /// Cleanroom; both the "Hygenic" and "Hygienic" spellings are accepted. Any other value
        /// throws, which aborts the whole load when it happens during Initialize.
        /// </summary>
        private static KinematicEnvironment ParseEnvironment(string value)
        {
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

            if (value.StartsWith("Hygenic Machine", StringComparison.InvariantCultureIgnoreCase)
                || value.StartsWith("Hygienic Machine", StringComparison.InvariantCultureIgnoreCase))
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

            if (value.StartsWith("Healthcare", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.Healthcare;
            }

            if (value.StartsWith("High Inertia", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicEnvironment.HightIntertia;
            }

            throw new ArgumentOutOfRangeException($"{value} is not in range.");
        }

        /// <summary>
        /// Drops a trailing parenthesised part, from the first "(" to a ")" at the end, then
        /// removes the listed words as case-sensitive substrings and trims. "Alpha series (large)"
        /// becomes "Alpha", but "Alpha Series" stays, and "class" is also cut from inside longer
        /// words such as "subclass".
        /// </summary>
        private static string ReplaceRedundantWords(string candidate)
        {
            return Regex.Replace(candidate, @"\(.+\)$", string.Empty)
                .Replace("class", string.Empty)
                .Replace("series", string.Empty)
                .Replace("category", string.Empty)
                .Replace("Produktfamilie", string.Empty)
                .Replace("Product Family", string.Empty)
                .Replace("Product family", string.Empty)
                .Trim();
        }

        /// <summary>
        /// Gives false and default(T) when the child is missing or empty. Otherwise it converts
        /// using the invariant number format, so "12.5" reads as 12.5, and non-numeric text throws
        /// instead of returning false.
        /// </summary>
        private static bool TryGetValue<T>(XElement element, string elementName, out T value)
        {
            value = default(T);

            var child = element.Element(elementName);

            if (child == null || string.IsNullOrEmpty(child.Value))
            {
                return false;
            }

            value = (T) Convert.ChangeType(child.Value, typeof(T), System.Globalization.
                                                                       NumberFormatInfo.InvariantInfo);

            return true;
        }

        /// <summary>
        /// Requires the data file to exist, reads the XML, then extracts the image archive into a
        /// new folder under the system temp path named by a GUID. Clearing the list first keeps a
        /// retry after a failed extraction from adding each robot twice.
        /// </summary>
        private void Initialize()
        {
            if (this.initialized)
            {
                return;
            }

            if (!dataSource.Exists)
            {
                throw new FileNotFoundException("RobotDataSource file does not exists.", dataSource.FullName);
            }

            robots.Clear();

            // ReadRobotInformation is lazy, so parsing errors and exceptions from ParseEnvironment
            // or numeric conversion surface inside this loop.
            foreach (var product in ReadRobotInformation(XDocument.Load(dataSource.OpenRead())))
            {
                robots.Add(product);
            }

            images =
                new DirectoryInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));

            // Disposing the archive also closes the stream returned by OpenRead.
            using (var stream = new System.IO.Compression.ZipArchive(imageSource.OpenRead()))
            {
                stream.ExtractToDirectory(this.images.FullName);
            }

            this.initialized = true;
        }

        /// <summary>
        /// As an iterator, its null check and all reading run on first enumeration, not at the
        /// call. The root must be named Kinematics, or nothing is returned. Kinematic elements are
        /// collected at any depth, and entries with a blank display name are dropped.
        /// </summary>
        private IEnumerable<ProductInformation> ReadRobotInformation([NotNull] XDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var products = document.Element("Kinematics");

            if (products == null)
            {
                yield break;
            }

            var kinematics = products.Descendants("Kinematic");

            foreach (var info in from kinematic in kinematics
                                 select GetProductInformation(kinematic)
                                     into info
                                 where !string.IsNullOrWhiteSpace(info.DisplayName)
                                 select info)
            {
                yield return info;
            }
        }
    }
}
