/*
 * Builds one Machine from a MachineVariant that a ModelProcessor fills through the given value
 * mappers. It then adds display names, product info and metadata from a product information
 * provider, storing images and icons in a files catalog builder. Product lookups use the robot's
 * TrafoName when present, otherwise the variant name. Axis and drive counts come from walking each
 * axis's master drive and its slave tree. An experimental suffix is applied last. Any failure is
 * rethrown as MachineBuildingFailedException with the directory path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public class MachineBuilder
    {
        private readonly IFilesCatalogBuilder filesCatalogBuilder;
        private readonly IProductInformationProvider informationProvider;
        private readonly IDirectoryInfo machineDirectory;
        private readonly int machineNumber;
        /// <summary>
        /// Registered on the processor in list order, so the order given to the constructor is the
        /// order the processor receives them.
        /// </summary>
        private readonly IList<IValueMapper> valueMappers;

        public MachineBuilder(IDirectoryInfo machineDirectory,
            IList<IValueMapper> valueMappers,
            IProductInformationProvider informationProvider,
            IFilesCatalogBuilder filesCatalogBuilder,
            int machineNumber)
        {
            this.machineDirectory = machineDirectory ?? throw new ArgumentNullException(nameof(machineDirectory));
            this.valueMappers = valueMappers ?? throw new ArgumentNullException(nameof(valueMappers));
            this.informationProvider = informationProvider ?? throw new ArgumentNullException(nameof(informationProvider));
            this.filesCatalogBuilder = filesCatalogBuilder ?? throw new ArgumentNullException(nameof(filesCatalogBuilder));
            this.machineNumber = machineNumber;
        }

        /// <summary>
        /// When true, experimental variants keep their names without the " EXP" suffix.
        /// </summary>
        public bool DiscardExperimentalNaming { get; set; }

        public Machine Build()
        {
            try
            {
                var processor = new ModelProcessor();

                foreach (var mapper in this.valueMappers)
                {
                    processor.RegisterMapper(mapper);
                }

                var variant = new MachineVariant();
                // The variant starts empty, so every value read from it below comes from this
                // processor run.
                processor.Process(variant);

                var machine = new Machine()
                {
                    Name = variant.Name,
                    Type = (this.machineNumber == 0) ? MachineType.Standard : MachineType.Special
                };
                machine.Variants.Add(variant);

                var matchingIdentifier = variant.RobotProperties?.TrafoName ?? variant.Name;
                // The ?? also covers a provider that returns a null DisplayName, falling back to
                // the machine name.
                machine.DisplayName = GetDisplayName(machine, matchingIdentifier) ?? machine.Name;
                variant.VariantDisplayName = machine.DisplayName;

                // ToList enumerates the lazy iterator exactly once. Each enumeration adds image
                // and icon files to the files catalog builder, so enumerating it twice would add
                // them twice.
                var machineInfos = GetMachineProductInfo(machine, variant, matchingIdentifier).ToList();

                if (machineInfos.Any())
                {
                    machine.ProductInfo = machineInfos.FirstOrDefault();
                    // The first entry is stored both as ProductInfo and inside
                    // ProductInfoExtended.
                    machine.ProductInfoExtended.AddRange(machineInfos);
                }

                // This must run after ProductInfo is set, because the metadata image file name
                // prefers ProductInfo's article number over the identifier.
                machine.ProductMetadata = GetMachineProductMetadata(machine, matchingIdentifier);

                // Creates an empty ProductInfo when the provider had none, so the counts below are
                // always set.
                var productInfo = GetMachineProductInfo(machine);
                productInfo.AxesCount = GetAxesCount(variant);
                productInfo.DrivesCount = GetDrivesCount(variant);

                // Done last, so the product lookups above used the unsuffixed names. Both the
                // machine and its variant get the suffix, e.g. "R1" becomes "R1 EXP".
                if (variant.Experimental && !this.DiscardExperimentalNaming)
                {
                    machine.Name += " EXP";
                    machine.DisplayName += " EXP";
                    variant.Name = machine.Name;
                    variant.VariantDisplayName = machine.DisplayName;
                }
                return machine;
            }
            catch (Exception e)
            {
                // Here machineDirectory is used only to name the failing directory in the message.
                throw new MachineBuildingFailedException($"Error while creating a machine for directory {this.machineDirectory.FullName}.", e);
            }
        }

        internal string GetDisplayName(Machine machine, string identifier)
        {
            if (this.informationProvider.HasProductInformation(identifier))
            {
                // Only the first product information entry decides the display name.
                return this.informationProvider.GetProductInformation(identifier).First().DisplayName;
            }
            return machine.Name;
        }

        internal IEnumerable<MachineProductInfo> GetMachineProductInfo(Machine machine, MachineVariant variant, string identifier)
        {
            if (this.informationProvider.HasProductInformation(identifier))
            {
                foreach (ProductInformation prodInfo in this.informationProvider.GetProductInformation(identifier))
                {
                    if (prodInfo.Environment == KinematicEnvironment.None)
                    {
                        // This changes the environment on the object returned by the provider
                        // before it is copied out.
                        prodInfo.Environment = KinematicEnvironment.Default;
                    }

                    var machineProductInfo = new MachineProductInfo
                    {
                        DisplayName = prodInfo.DisplayName,
                        ArticleNumber = prodInfo.ArticleNumber,
                        Path = prodInfo.Path,
                        Category = prodInfo.Category,
                        Series = prodInfo.Series,
                        Family = prodInfo.Family,
                        OptionGroup = prodInfo.OptionGroup,
                        Option = prodInfo.Option,
                        Payload = prodInfo.Payload,
                        Range = prodInfo.Range,
                        Weight = prodInfo.Weight,
                        AxesCount = GetAxesCount(variant),
                        DrivesCount = GetDrivesCount(variant)
                    };

                    // The enum's string form is split at '|' and each part is added as its own
                    // environment entry.
                    machineProductInfo.Environments.Add(prodInfo.Environment.ToString().Split('|'));

                    if (this.informationProvider.HasImage(prodInfo.ArticleNumber))
                    {
                        var image = this.informationProvider.GetImage(prodInfo.ArticleNumber, out string fileExtension);
                        // Hyphens are removed from the article number, e.g. "AB-12" with ".png"
                        // becomes "AB12.png".
                        var fileName = machineProductInfo.ArticleNumber.Replace("-", string.Empty) + fileExtension;
                        var fileReference = this.filesCatalogBuilder.Add(fileName, image);
                        machineProductInfo.Images.Add(fileReference);
                    }

                    if (this.informationProvider.HasIcon(prodInfo.ArticleNumber))
                    {
                        // The class is computed before the lambda, so the delegate captures this
                        // value and not the variants' later state.
                        var computedClass = GetKinematicClass(machine.Variants);
                        // A delegate is passed instead of icon data, so the provider's GetIcon
                        // runs only if the builder invokes it.
                        machineProductInfo.Icon = this.filesCatalogBuilder.Add("Machine.ico", () => this.informationProvider.GetIcon(identifier, computedClass));
                    }
                    yield return machineProductInfo;
                }
            }
        }

        internal MachineProductMetadata GetMachineProductMetadata(Machine machine, string identifier)
        {
            var metadata = new MachineProductMetadata();

            if (this.informationProvider.HasImage(identifier))
            {
                var image = this.informationProvider.GetImage(identifier, out string fileExtension);
                // Falls back to the identifier when no product info was found, with the same
                // hyphen stripping as above.
                var fileName = (machine.ProductInfo?.ArticleNumber ?? identifier).Replace("-", string.Empty) + fileExtension;
                var fileReference = this.filesCatalogBuilder.Add(fileName, image);
                metadata.Images.Add(fileReference);
            }

            if (this.informationProvider.HasIcon(identifier))
            {
                var computedClass = GetKinematicClass(machine.Variants);
                metadata.Icon = this.filesCatalogBuilder.Add("Machine.ico", () => this.informationProvider.GetIcon(identifier, computedClass));
            }

            // Returns null rather than an empty object when neither an icon nor an image was
            // found.
            if (metadata.Icon == null && !metadata.Images.Any())
            {
                return null;
            }
            return metadata;
        }

        private static MachineClass GetKinematicClass(IEnumerable<MachineVariant> variants)
        {
            var variantsWithRobots = variants.Where(v => v.RobotProperties != null).ToList();
            if (!variantsWithRobots.Any())
            {
                return MachineClass.Unknown;
            }
            // Takes the highest MachineClass by enum order over all robot variants. With no robot
            // variant the result is Unknown.
            return variantsWithRobots.Max(v => v.GetMachineClass());
        }

        private static MachineProductInfo GetMachineProductInfo(Machine machine)
        {
            return machine.ProductInfo ?? (machine.ProductInfo = new MachineProductInfo());
        }

        private int? GetAxesCount(MachineVariant variant)
        {
            int count = 0;
            // An axis counts when it has a master drive, e.g. three axes of which one has no
            // master drive gives 2.
            foreach (var axis in variant.Axes)
            {
                if (GetDrives(axis).Count() > 0)
                {
                    count++;
                }
            }

            var value = new int?(count);
            return value;
        }

        private IEnumerable<Drive> GetDriveAndSlaves(Drive drive)
        {
            // Recurses depth first, master first, then each slave with its own slaves. A master
            // with two slaves, one of which has a slave, gives 4 drives.
            var driveList = new List<Drive>() { drive };
            foreach (var slave in drive.SlaveDrives)
            {
                driveList.AddRange(GetDriveAndSlaves(slave));
            }
            return driveList;
        }

        private IEnumerable<Drive> GetDrives(Axis axis)
        {
            if (axis.MasterDrive != null)
            {
                return GetDriveAndSlaves(axis.MasterDrive);
            }
            return new List<Drive>();
        }

        private int? GetDrivesCount(MachineVariant variant)
        {
            int count = 0;
            foreach (var axis in variant.Axes)
            {
                // Sums every drive in each axis's tree; axes with no master drive add 0.
                int driveCount = GetDrives(axis).Count();
                if (driveCount > 0)
                {
                    count += driveCount;
                }
            }
            var value = new int?(count);
            return value;
        }
    }

    /// <summary>
    /// Wraps any failure inside MachineBuilder.Build with the offending directory in the message.
    /// </summary>
    public class MachineBuildingFailedException : System.Exception
    {
        public MachineBuildingFailedException()
        {
        }

        public MachineBuildingFailedException(string message) : base(message)
        {
        }

        public MachineBuildingFailedException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        protected MachineBuildingFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
