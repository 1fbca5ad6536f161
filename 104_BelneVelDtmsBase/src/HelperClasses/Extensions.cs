/*
 * Extension helpers for DTM code: they convert between the library's own enums and descriptions
 * and the FDT XML schema types (application ids, bus categories, physical layers, device types,
 * versions), search collections, and block until a DTM changes state. DeviceDescription and
 * DtmDeviceType are converted in both directions. ToDtmDeviceType writes icon files under the
 * device description path and names them by image hash. ToDeviceDescription reads those files back
 * through a process-wide GDI icon cache. State waiting uses a private monitor that subscribes to
 * the DTM's StateChanged event and blocks on an auto-reset event. CompatibilityExtensions adds
 * threshold checks on controller versions.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.IconConversion;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMInformationSchema;
using BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.UserInterface;
using System.Globalization;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.Dtms.Base.HelperClasses
{
    #region Extensions

    [CLSCompliant( false )]
    public static class Extensions
    {
        /// <summary>
        /// Shared by every ToDtmDeviceType call, so equal images map to the same hash-named icon
        /// file.
        /// </summary>
        private static readonly ImageHasher imageHasher = new ImageHasher();

        /// <summary>
        /// Passes the manager's two reported domain names, the user's and the general one, to
        /// IsValidDomain, and returns its answer on every read without caching it.
        /// </summary>
        internal static bool IsUseable
        {
            get
            {


                return ActiveDirectoryManager.IsValidDomain( activeDirectoryManager.GetUserDomainName(), activeDirectoryManager.GetDomainName() );

            }
        }

        private static ActiveDirectoryManager activeDirectoryManager;

        /// <summary>
        /// Creates the manager on first read and keeps it for the process lifetime; there is no
        /// locking around the check.
        /// </summary>
        private static ActiveDirectoryManager ActiveDirectoryManager
        {
            get
            {
                return activeDirectoryManager ?? (activeDirectoryManager = new ActiveDirectoryManager());
            }
        }

        /// <summary>
        /// Gets the base DTM path.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        public static string GetBasePath( this IDtmBase dtm )
        {
            // Both overloads return the container's device description path; the DTM argument is
            // not read, and the extension form only lets callers write dtm.GetBasePath().
            return Syritia.Fdt.Container.FdtPaths.DeviceDescriptionPath;
        }

        /// <summary>
        /// Gets the base DTM path.
        /// </summary>
        public static string GetBasePath()
        {
            return Syritia.Fdt.Container.FdtPaths.DeviceDescriptionPath;
        }

        /// <summary>
        /// Gets the channel by identifier.
        /// </summary>
        /// <param name="channelCollection">The channel collection.</param>
        /// <param name="id">The identifier.</param>
        public static T GetChannelById<T>( this IEnumerable<T> channelCollection, string id ) where T : class, IChannelBase
        {
            // Linear scan in enumeration order; the first entry whose Id matches wins. Strings are
            // compared with ==, which is ordinal and case-sensitive. Null entries are skipped, and
            // an empty collection or no match gives null.
            foreach (T channel in channelCollection)
                if (channel != null && channel.Id == id)
                    return channel;

            return null;
        }

        /// <summary>
        /// Sets the reference.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <exception cref="ArgumentNullException">
        /// The parameters control, instance and propertyName cannot be null or empty.
        /// </exception>
        public static void SetReference( this IDtmControl control, object instance, string propertyName )
        {
            // All three arguments are checked before any reflection runs, so a bad call fails with
            // the name of the first invalid argument.
            if (control == null)
                throw new ArgumentNullException( "control" );

            if (instance == null)
                throw new ArgumentNullException( "instance" );

            if (string.IsNullOrEmpty( propertyName ))
                throw new ArgumentNullException( "propertyName" );

            // The property is looked up on the runtime type of instance, so a property declared
            // only on a subclass is still found. If no public property has that name, GetProperty
            // yields null and null is passed on.
            control.SetReference( instance, instance.GetType().GetProperty( propertyName ) );
        }

        /// <summary>
        /// Supportses the specified protocol.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="protocol">The protocol.</param>
        public static bool Supports( this IFdtCommunication channel, BusProtocols protocol )
        {
            // The protocol XML is fetched from the channel and parsed again on every call; nothing
            // is cached.
            BelneVel.Dtms.Common.Xml.DTMProtocolsSchema.DTMProtocolsRoot document = BelneVel.Dtms.Common.Xml.DTMProtocolsSchema.DTMProtocolsRoot.Parse( channel.GetSupportedProtocols() );
            Guid protocolGuid = protocol.ToGuid();

            // Each bus category GUID is compared with the GUID of the requested protocol, and the
            // first equal one returns true.
            foreach (BusCategory category in document.fdt_BusCategories.BusCategory)
                if (category.busCategory.Equals( protocolGuid ))
                    return true;

            return false;
        }

        /// <summary>
        /// Throws the communication exception if this value is not null indicating that an error occurred in the communication.
        /// </summary>
        /// <param name="error">The potential communication error.</param>
        /// <param name="dtm">The DTM.</param>
        /// <exception cref="System.ArgumentNullException">DTM in Throw.</exception>
        public static void Throw( this CommunicationError error, IDtmBase dtm )
        {
            // The DTM is checked even when there is no error, so a null DTM throws on the success
            // path too.
            if (dtm == null)
                throw new ArgumentNullException( "dtm" );

            if (error != null)
                throw new CommunicationException( string.Format( dtm.CurrentCulture, dtm.GetLocalizedString( "Base_CommunicationError" ), error.communicationError ), error );
        }

        /// <summary>
        /// Converts the specified value into an Application ID.
        /// </summary>
        /// <param name="value">The value.</param>
        public static applicationId ToApplicationId( this FdtStandardFunction value )
        {
            // One-to-one mapping whose inverse is ToFdtStandardFunction. A member added to either
            // enum must be added to both switches, or conversion throws InvalidOperationException.
            switch (value)
            {
                case FdtStandardFunction.ConfigMax:
                    return applicationId.ConfigMax;
                case FdtStandardFunction.ConfigMin:
                    return applicationId.ConfigMin;
                case FdtStandardFunction.Configuration:
                    return applicationId.Configuration;
                case FdtStandardFunction.Diagnosis:
                    return applicationId.Diagnosis;
                case FdtStandardFunction.ExtendedDiagnosis:
                    return applicationId.ExtendedDiagnosis;
                case FdtStandardFunction.FdtMetaDataReply:
                    return applicationId.FdtMetaDataReply;
                case FdtStandardFunction.Maintenance:
                    return applicationId.Maintenance;
                case FdtStandardFunction.MasterData:
                    return applicationId.MasterData;
                case FdtStandardFunction.ProcessData:
                    return applicationId.ProcessData;
                case FdtStandardFunction.Service:
                    return applicationId.Service;
                case FdtStandardFunction.Shared:
                    return applicationId.Shared;
                case FdtStandardFunction.SystemConfiguration:
                    return applicationId.SystemConfiguration;
                case FdtStandardFunction.SystemDevice:
                    return applicationId.SystemDevice;
                case FdtStandardFunction.SystemProcessData:
                    return applicationId.SystemProcessData;
                case FdtStandardFunction.UserRetentive:
                    return applicationId.UserRetentive;
                case FdtStandardFunction.VendorSpecific:
                    return applicationId.VendorSpecific;
                case FdtStandardFunction.Communication:
                    return applicationId.Communication;
                case FdtStandardFunction.DownloadFromDevice:
                    return applicationId.DownloadFromDevice;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Converts the specified value into a standard function.
        /// </summary>
        /// <param name="value">The value.</param>
        public static FdtStandardFunction ToFdtStandardFunction( this applicationId value )
        {
            // Inverse of ToApplicationId. Values outside the listed cases throw instead of falling
            // back to a default.
            switch (value)
            {
                case applicationId.ConfigMax:
                    return FdtStandardFunction.ConfigMax;
                case applicationId.ConfigMin:
                    return FdtStandardFunction.ConfigMin;
                case applicationId.Configuration:
                    return FdtStandardFunction.Configuration;
                case applicationId.Diagnosis:
                    return FdtStandardFunction.Diagnosis;
                case applicationId.ExtendedDiagnosis:
                    return FdtStandardFunction.ExtendedDiagnosis;
                case applicationId.FdtMetaDataReply:
                    return FdtStandardFunction.FdtMetaDataReply;
                case applicationId.Maintenance:
                    return FdtStandardFunction.Maintenance;
                case applicationId.MasterData:
                    return FdtStandardFunction.MasterData;
                case applicationId.ProcessData:
                    return FdtStandardFunction.ProcessData;
                case applicationId.Service:
                    return FdtStandardFunction.Service;
                case applicationId.Shared:
                    return FdtStandardFunction.Shared;
                case applicationId.SystemConfiguration:
                    return FdtStandardFunction.SystemConfiguration;
                case applicationId.SystemDevice:
                    return FdtStandardFunction.SystemDevice;
                case applicationId.SystemProcessData:
                    return FdtStandardFunction.SystemProcessData;
                case applicationId.UserRetentive:
                    return FdtStandardFunction.UserRetentive;
                case applicationId.VendorSpecific:
                    return FdtStandardFunction.VendorSpecific;
                case applicationId.Communication:
                    return FdtStandardFunction.Communication;
                case applicationId.DownloadFromDevice:
                    return FdtStandardFunction.DownloadFromDevice;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Creates a new string by walking through each item within the enumeration and calling ToString().
        /// </summary>
        /// <param name="target">The target.</param>
        public static String ToStringEx( this System.Collections.IEnumerable target )
        {
            // A flag suppresses the separator only before the first item. For example, 1, null,
            // "a" gives "[1], null, [a]", and an empty enumeration gives an empty string.
            StringBuilder buffer = new StringBuilder();
            bool skipSeparatorOnce = true;

            foreach (object item in target)
            {
                if (skipSeparatorOnce)
                {
                    skipSeparatorOnce = false;
                }
                else
                {
                    buffer.Append( ", " );
                }

                if (item == null)
                {
                    buffer.Append( "null" );
                }
                else
                {
                    buffer.AppendFormat( "[{0}]", item );
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Waits until the specified DTM has reached the offline state.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        public static Boolean WaitUntilOffline( this IDtmBase dtm )
        {
            // Each call builds its own monitor and event and blocks the calling thread until the
            // monitor decides.
            return new StateMonitor( dtm ).WaitUntilOffline();
        }

        /// <summary>
        /// Waits until the specified DTM has reached the online state.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        public static Boolean WaitUntilOnline( this IDtmBase dtm )
        {
            // Blocks the calling thread like WaitUntilOffline and returns whatever the monitor's
            // online wait returns.
            return new StateMonitor( dtm ).WaitUntilOnline();
        }

        /// <summary>
        /// The value is returned whether or not it was added, so a call can be used inline; a null
        /// value leaves the collection unchanged and returns null.
        /// </summary>
        internal static T AddIfNotNull<T>( this ICollection<T> collection, T value ) where T : class
        {
            if (value != null)
                collection.Add( value );

            return value;
        }

        /// <summary>
        /// originalType must be a constructed generic type, because GetGenericTypeDefinition throws
        /// InvalidOperationException otherwise. For example, List&lt;int&gt; with string gives
        /// List&lt;string&gt;, and the argument count must match the definition's.
        /// </summary>
        internal static Type CreateGenericType( this Type originalType, Type[] newGenericArguments )
        {
            return originalType.GetGenericTypeDefinition().MakeGenericType( newGenericArguments );
        }

        internal static Type CreateGenericType( this Type originalType, Type newGenericArgument )
        {
            return originalType.CreateGenericType( new Type[] { newGenericArgument } );
        }

        /// <summary>
        /// Recurses upward to the first existing ancestor and then creates folders on the way back
        /// down. For C:\a\b\c where only C:\a exists, the call for C:\a\b returns at C:\a, creates
        /// C:\a\b, and then C:\a\b\c is created.
        /// </summary>
        internal static void EnforceDirectory( String path )
        {
            if (Directory.Exists( path ))
                return;

            EnforceDirectory( Path.GetDirectoryName( path ) );
            Directory.CreateDirectory( path );
        }

        /// <summary>
        /// Both the protocol GUID and the channel type must match, so the same protocol listed as
        /// Required and as Supported counts as two distinct entries. No match gives null.
        /// </summary>
        internal static BusProtocol Get( this IEnumerable<BusProtocol> list, Guid id, ChannelTypes channelType )
        {
            foreach (BusProtocol entry in list)
                if (BusProtocolDescription.Get( entry.Protocol ).Guid.Equals( id ) && entry.ChannelType == channelType)
                    return entry;

            return null;
        }

        /// <summary>
        /// Unknown selects an icon with no state specified; any other state needs a specified,
        /// equal state. The first icon in order that fits is returned, otherwise null.
        /// </summary>
        internal static DeviceIcon Get( this IEnumerable<DeviceIcon> icons, deviceGraphicState state )
        {
            foreach (DeviceIcon icon in icons)
                if (state == deviceGraphicState.Unknown && icon.deviceGraphicStateSpecified == false)
                    return icon;
                else if (icon.deviceGraphicState == state && icon.deviceGraphicStateSpecified)
                    return icon;

            return null;
        }

        internal static Variant GetValueForParameterDocument( this PropertyInfo property, object instance )
        {
            // Reads the property through reflection and converts the boxed value to a Variant with
            // the object-level GetValueForParameterDocument; SetValueFromParameterDocument is the
            // reverse path.
            return property.GetValue( instance, null ).GetValueForParameterDocument();
        }

        internal static void SetValueFromParameterDocument( this PropertyInfo property, object instance, Variant value )
        {
            // The conversion is chosen by the property's declared type rather than by the
            // Variant's contents, then written back through reflection.
            object data = property.PropertyType.GetValueFromParameterDocument( value );
            property.SetValue( instance, data, null );
        }

        internal static BusCategories ToBusCategories( this IEnumerable<BusProtocol> protocols )
        {
            // Null input gives null, while an empty sequence gives a BusCategories holding an
            // empty array.
            if (protocols == null)
                return null;

            List<BusCategory> categories = new List<BusCategory>();

            foreach (BusProtocol protocol in protocols)
            {
                communicationType value;

                // Only Required and Supported have a schema counterpart; any other channel type
                // throws.
                switch (protocol.ChannelType)
                {
                    case ChannelTypes.Required:
                        value = communicationType.required;
                        break;
                    case ChannelTypes.Supported:
                        value = communicationType.supported;
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                // Each protocol becomes one category with exactly one communication type entry,
                // which is the entry ToBusProtocols reads back. The name is the enum's ToString,
                // and PhysicalLayer stays null when no layer has a description.
                categories.Add( new BusCategory() { CommunicationTypeEntry = new CommunicationTypeEntry[] { new CommunicationTypeEntry() { communicationType = value } }, busCategory = BusProtocolDescription.Get( protocol.Protocol ).Guid, busCategoryName = protocol.Protocol.ToString(), PhysicalLayer = ToPhysicalLayers( protocol.Layers ) } );
            }

            return new BusCategories() { BusCategory = categories.ToArray() };
        }

        internal static byte ToByte( this Boolean value )
        {
            // true gives 1 and false gives 0.
            return (byte) (value == true ? 1 : 0);
        }

        internal static dataSetState ToDataSetState( this DataSetStates value )
        {
            // Default maps to the schema's default_1 member, and any unlisted state throws
            // ArgumentException.
            switch (value)
            {
                case DataSetStates.AllDataLoaded:
                    return dataSetState.allDataLoaded;
                case DataSetStates.InvalidModified:
                    return dataSetState.invalidModified;
                case DataSetStates.ValidModified:
                    return dataSetState.validModified;
                case DataSetStates.Default:
                    return dataSetState.default_1;
                default:
                    throw new ArgumentException();
            }
        }

        internal static DeviceDescription ToDeviceDescription( this DtmDeviceType value )
        {
            // A missing or non-numeric subDeviceType becomes 0. For example, "12" gives 12, while
            // "abc" and "-1" give 0 because UInt32 parsing rejects them.
            UInt32 subDeviceTypeId;

            if (!UInt32.TryParse( value.subDeviceType, out subDeviceTypeId ))
                subDeviceTypeId = 0;

            System.Drawing.Icon icon = null;

            // Entries with no state or with the device state qualify. icon is only assigned when
            // the file exists, so the last qualifying entry whose file is present supplies the
            // icon.
            foreach (DeviceIcon iconInformation in value.DeviceIcon)
                if (iconInformation.deviceGraphicStateSpecified == false || (iconInformation.deviceGraphicStateSpecified && iconInformation.deviceGraphicState == deviceGraphicState.device))
                    try
                    {
                        if (!String.IsNullOrEmpty( iconInformation.path ) && File.Exists( iconInformation.path ))
                        {
                            // The cache key is the bare file name, so icon files with the same
                            // name in different folders share one cached icon.
                            String key = Path.GetFileNameWithoutExtension( iconInformation.path );
                            icon = Common.IconConversion.GdiObjectCache.GetCachedIcon( key );

                            if (icon == null)
                            {
                                // On a cache miss the icon associated with the file is extracted
                                // and stored, so later conversions of the same name reuse it.
                                icon = System.Drawing.Icon.ExtractAssociatedIcon( iconInformation.path );
                                Common.IconConversion.GdiObjectCache.AddIconCacheEntry( key, icon );
                            }
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        //Do nothing
                    }

            // An unspecified date becomes DateTime.MinValue and Variants is always null here.
            // value.BusCategories must be non-null because ToBusProtocols iterates it directly.
            return new DeviceDescription()
            {
                BusProtocols = value.BusCategories.ToBusProtocols(),
                Date = value.VersionInformation.dateSpecified ? value.VersionInformation.date : DateTime.MinValue,
                DeviceDescriptionFile = value.deviceTypeInformationPath,
                DeviceIcon = icon,
                DeviceTypeId = value.deviceTypeId,
                DtmSpecificData = value.deviceTypeInformation,
                ManufacturerId = value.manufacturerId,
                Name = value.VersionInformation.name,
                SubDeviceTypeId = subDeviceTypeId,
                Variants = null,
                Vendor = value.VersionInformation.vendor,
                Version = value.VersionInformation.version
            };
        }

        internal static DtmDeviceType ToDtmDeviceType( this DeviceDescription device, IDtmBase dtm )
        {
            // A null description gives null, so callers can convert optional data without checking
            // first.
            if (device == null)
                return null;

            List<DeviceIcon> iconCollection = new List<DeviceIcon>();

            // The folder is the DeviceIcons directory under the base path, and the file name is
            // the icon's hash, so identical images resolve to one file.
            string basePath = Path.Combine( Path.Combine( GetBasePath( dtm ), "DeviceIcons" ),
                imageHasher.GetIconHashCode( device.DeviceIcon ) );

            // CreateIcon writes the .ico file if it is missing; a null icon yields null, which
            // AddIfNotNull skips.
            iconCollection.AddIfNotNull( device.DeviceIcon.CreateIcon( deviceGraphicState.device, basePath ) );

            // When an icon exists, a second device-state entry is added next to the one CreateIcon
            // returned.
            if (device.DeviceIcon != null)
                iconCollection.Add( new DeviceIcon()
                {
                    deviceGraphicState = deviceGraphicState.device,
                    deviceGraphicStateSpecified = true,
                    path = Path.Combine( GetBasePath( dtm ), basePath )
                } );

            // Every Specified flag is set to true, so the date is written even when it is
            // DateTime.MinValue. subDeviceType uses invariant digits, which ToDeviceDescription
            // parses back.
            return new DtmDeviceType()
            {
                BusCategories = device.BusProtocols.ToBusCategories(),
                DeviceIcon = iconCollection.ToArray(),
                deviceTypeId = device.DeviceTypeId,
                deviceTypeIdSpecified = true,
                deviceTypeInformation = device.DtmSpecificData,
                deviceTypeInformationPath = device.DeviceDescriptionFile,
                DeviceTypeVariants = CreateDeviceTypeVariants( device.Variants ),
                manufacturerId = device.ManufacturerId,
                manufacturerIdSpecified = true,
                subDeviceType = device.SubDeviceTypeId.ToString( CultureInfo.InvariantCulture ),
                VersionInformation = new VersionInformation()
                {
                    date = device.Date,
                    dateSpecified = true,
                    name = device.Name,
                    vendor = device.Vendor,
                    version = device.Version
                }
            };
        }

        internal static dtmStateMachine ToDtmStateMachine( this DtmStates state )
        {
            // Error states collapse onto the same schema value as their normal state. Any other
            // state maps to Unknown instead of throwing.
            switch (state)
            {
                case DtmStates.Offline:
                    return dtmStateMachine.communicationSet;
                case DtmStates.OfflineError:
                    return dtmStateMachine.communicationSet;
                case DtmStates.Online:
                    return dtmStateMachine.online;
                case DtmStates.OnlineError:
                    return dtmStateMachine.online;
                default:
                    return dtmStateMachine.Unknown;
            }
        }

        internal static FDTVersion ToFdtVersion( this Version value )
        {
            // Components not set on a Version are -1, so new Version(8, 3) produces build and
            // release of -1.
            return new FDTVersion() { major = value.Major, minor = value.Minor, build = value.Build, release = value.Revision };
        }

        internal static Version ToVersion( this FDTVersion value )
        {
            // The Version constructor throws ArgumentOutOfRangeException if any component is
            // negative, for example a -1 written by ToFdtVersion.
            return new Version( (Int32) value.major, (Int32) value.minor, (Int32) value.release, (Int32) value.build );
        }

        private static DeviceTypeVariants CreateDeviceTypeVariants( IDictionary<string, string> description )
        {
            // Null and empty dictionaries both give null, so no empty variants element is
            // produced.
            if (description == null)
                return null;

            if (description.Count == 0)
                return null;

            List<DeviceTypeVariant> variants = new List<DeviceTypeVariant>();

            foreach (KeyValuePair<string, string> entry in description)
                variants.Add( new DeviceTypeVariant() { deviceTypeVariant = entry.Key, deviceTypeVariantInfo = entry.Value } );

            return new DeviceTypeVariants() { DeviceTypeVariant = variants.ToArray() };
        }

        private static DeviceIcon CreateIcon( this System.Drawing.Icon icon, deviceGraphicState state, string filenameWithoutExtension )
        {
            if (icon == null)
                return null;

            // The .ico extension is appended for the file on disk, while the returned entry keeps
            // the path passed in.
            string completePath = string.Format( "{0}.ico", filenameWithoutExtension );

            // An existing file is never overwritten; the first conversion of a given image writes
            // it, and later ones reuse it.
            if (!File.Exists( completePath ))
            {
                // The folder chain must exist before File.OpenWrite, which does not create
                // directories.
                EnforceDirectory( Path.GetDirectoryName( completePath ) );

                using (Stream stream = File.OpenWrite( completePath ))
                    icon.Save( stream );
            }

            return new DeviceIcon()
            {
                deviceGraphicState = state,
                deviceGraphicStateSpecified = true,
                path = filenameWithoutExtension
            };
        }

        private static IEnumerable<BusProtocol> ToBusProtocols( this BusCategories values )
        {
            IList<BusProtocol> list = new List<BusProtocol>();

            // Only the first communication type entry of each category is read, so a category with
            // an empty entry array throws here.
            foreach (BusCategory category in values.BusCategory)
                list.Add( new BusProtocol( BusProtocolDescription.Get( category.busCategory ).Protocol, category.PhysicalLayer.ToPhysicalLayers().ToList(), category.CommunicationTypeEntry[ 0 ].communicationType.ToChannelTypes() ) );

            return list;
        }

        private static ChannelTypes ToChannelTypes( this BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.communicationType value )
        {
            // Inverse of the switch in ToBusCategories; unknown schema values throw
            // ArgumentException.
            switch (value)
            {
                case communicationType.supported:
                    return ChannelTypes.Supported;
                case communicationType.required:
                    return ChannelTypes.Required;
                default:
                    throw new ArgumentException();
            }
        }

        private static IEnumerable<BelneVel.Dtms.Common.PhysicalLayers> ToPhysicalLayers( this IEnumerable<PhysicalLayer> values )
        {
            IList<BelneVel.Dtms.Common.PhysicalLayers> result = new List<BelneVel.Dtms.Common.PhysicalLayers>();

            // A null layer array gives an empty list, not null, so the BusProtocol always receives
            // a list.
            if (values != null)
                foreach (PhysicalLayer layer in values)
                    result.Add( BusProtocolDescription.PhysicalLayerFromGuid( layer.physicalLayer ).PhysicalLayer );

            return result;
        }

        private static PhysicalLayer[] ToPhysicalLayers( this IEnumerable<BelneVel.Dtms.Common.PhysicalLayers> layers )
        {
            List<PhysicalLayer> result = new List<PhysicalLayer>();

            foreach (BelneVel.Dtms.Common.PhysicalLayers layer in layers)
            {
                // Layers without a registered description are dropped silently.
                PhysicalLayerDescription description = PhysicalLayerDescription.Get( layer );

                if (description != null)
                    result.Add( new PhysicalLayer() { physicalLayer = description.Guid, physicalLayerName = description.Name } );
            }

            // No known layers gives null rather than an empty array, so the category has no
            // PhysicalLayer element at all.
            return result.Count == 0 ? null : result.ToArray();
        }

        private class DomainPair
        {
            /// <summary>
            /// Immutable pair; both names are set only here.
            /// </summary>
            public DomainPair( string userDomainName, string domainName )
            {
                UserDomainName = userDomainName;
                DomainName = domainName;
            }

            public string DomainName { get; private set; }
            public string UserDomainName { get; private set; }
        }

        /// <summary>
        /// Observes the state machine of any DTM instance.
        /// </summary>
        private class StateMonitor
        {
            /// <summary>
            /// Auto-reset: each Set releases one waiting WaitOne and then clears itself. The event
            /// starts unsignaled, so a wait only returns after a state change or a timeout.
            /// </summary>
            private readonly DebugableEvent stateChanged;

            public StateMonitor( IDtmBase owner )
            {
                // The owner's ToString goes into the event name so it can be told apart when
                // debugging.
                stateChanged = DebugableEvent.CreateAutoResetEvent( false, String.Format( "{0} state changed", owner ) );
                Owner = owner;
            }

            private IDtmBase Owner { get; set; }

            /// <summary>
            /// Subscribes before reading the state, so a change that happens between the read and
            /// the wait still signals the event.
            /// </summary>
            public bool WaitUntilOffline()
            {
                Owner.StateChanged += OwnerStateChanged;

                // Offline unsubscribes and returns true, and any state other than OfflineError
                // returns false at once. OfflineError waits up to ten minutes for the next change
                // and then checks again. A timeout ends the loop with false.
                do
                    switch (Owner.CurrentState)
                    {
                        case DtmStates.Offline:
                            Owner.StateChanged -= OwnerStateChanged;
                            return true;
                        case DtmStates.OfflineError:
                            break;
                        default:
                            return false;
                    }
                while (stateChanged.WaitOne( TimeSpan.FromMinutes( 10.0 ) ));

                return false;
            }

            public bool WaitUntilOnline()
            {
                // Subscribes before the first state read, for the same reason as in
                // WaitUntilOffline.
                Owner.StateChanged += OwnerStateChanged;

                while (true)
                    switch (Owner.CurrentState)
                    {
                        case DtmStates.OnlineError:

                            Owner.StateChanged -= OwnerStateChanged;
                            return true;
                        case DtmStates.Online:
                            if (!stateChanged.WaitOne( TimeSpan.FromMinutes( 10.0 ) ))
                                return false;

                            break;
                        default:
                            return false;
                    }
            }

            private void OwnerStateChanged( object sender, System.EventArgs e )
            {
                // Runs on whatever thread raises StateChanged and only wakes the waiting thread;
                // the state itself is re-read after waking.
                stateChanged.Set();
            }
        }
    }
    #endregion

    /// <summary>
    /// Extensions giving a wrapper for different software versions
    /// </summary>
    public static class CompatibilityExtensions
    {
        /// <summary>
        /// Thresholds for the range checks below. Version comparison goes major, minor, build,
        /// revision, and an unset build counts as -1. So new Version(8, 5) is below 8.5.0, and
        /// IsHigherThanOrEqualTo85 is false for it.
        /// </summary>
        private static readonly Version ControllerVersion83 = new Version( 8, 3, 0 );
        private static readonly Version ControllerVersion836 = new Version( 8, 3, 6 ); //Apparently, there are submodels.
        private static readonly Version ControllerVersion85 = new Version( 8, 5, 0 );
        private static readonly Version ControllerVersion86 = new Version( 8, 6, 0 );
        private static readonly Version ControllerVersion87 = new Version( 8, 7, 0 );

        /// <summary>
        /// Determines whether the given (controller) version is equal to 8.5
        /// </summary>
        public static bool IsEqualTo85( this Version version )
        {
            // Half-open range from 8.5.0 up to but not including 8.6.0. For example, 8.5.9 gives
            // true and 8.6.0 gives false.
            return version >= ControllerVersion85 && version < ControllerVersion86;
        }

        /// <summary>
        /// Determines whether the given (controller) version is equal or above 8.3
        /// </summary>
        public static bool IsHigherThanOrEqualTo83( this Version version )
        {
            return version >= ControllerVersion83;
        }

        /// <summary>
        /// Determines whether the given (controller) version is equal or above 8.3.6
        /// </summary>
        public static bool IsHigherThanOrEqualTo836( this Version version )
        {
            // 8.3.5 gives false and 8.3.6 gives true. 8.4 also gives true, because its minor 4
            // already exceeds 3 before build is compared.
            return version >= ControllerVersion836;
        }

        /// <summary>
        /// Determines whether the given (controller) version is equal to or above 8.5
        /// </summary>
        public static bool IsHigherThanOrEqualTo85( this Version version )
        {
            return version >= ControllerVersion85;
        }

        /// <summary>
        /// Determines whether the given (controller) version is equal to or above 8.6
        /// </summary>
        public static bool IsHigherThanOrEqualTo86( this Version version )
        {
            // Inclusive lower bound: 8.6.0 and any later version give true.
            return version >= ControllerVersion86;
        }

        /// <summary>
        /// Determines whether the given (controller) version is equal to or above 8.7
        /// </summary>
        public static bool IsHigherThanOrEqualTo87( this Version version )
        {
            // Inclusive lower bound: 8.7.0 and any later version give true, and so does 9.0,
            // because major is compared first.
            return version >= ControllerVersion87;
        }

    }
}
