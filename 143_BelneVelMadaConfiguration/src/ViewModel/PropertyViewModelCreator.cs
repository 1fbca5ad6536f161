/*
 * Picks the concrete PropertyViewModel for a configuration property, either from a single property
 * description or from a node of grouped properties. Create(IPropertyDescription) first honours an
 * explicit "ViewModelType" metadata entry. It then resolves the "Type" metadata string to a CLR
 * type and maps that type to a specialised, generic or enum view model. Create(IPropertiesNode)
 * handles node lists by their name and struct nodes by the type StructConverter reports. Every
 * product shares the creator's service provider, resource resolver and edit lock condition.
 * Unresolvable input yields null and a warning in the trace log, except struct nodes missing
 * required metadata, which throw.
 */
using System;
using JetBrains.Annotations;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.DataAccess;
using BelneVel.MadaConfiguration.Model;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.MadaConfiguration.ViewModel
{
    public class PropertyViewModelCreator
    {
        /// <summary>
        /// Passed unchanged to every view model built here; it maps a resource key to display text.
        /// </summary>
        private readonly Func<string, string> resolveResource;
        private IOutputWindow traceLogger;

        public PropertyViewModelCreator(IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
        {
            ServiceProvider = serviceProvider;
            this.resolveResource = resolveResource;
            CanParameterEditCondition = canParameterEditCondition;

            // Both services are looked up once, here, with `as`, so each is null when the provider
            // has no such service or returns another type; assigning ServiceProvider later does
            // not refresh them.
            AccessRightsManager = ServiceProvider.GetService(typeof(IAccessRightsManager)) as IAccessRightsManager;
            ReadWriteAccessService = ServiceProvider.GetService(typeof(IReadWriteAccessService)) as IReadWriteAccessService;
        }

        public LockCondition CanParameterEditCondition { get; }

        public IServiceProvider ServiceProvider { get; set; }

        public IOutputWindow TraceLogger
        {
            // Created on first use and cached, so every later access returns the same output
            // window instance.
            get { return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.MadaConfig")); }
        }

        private IAccessRightsManager AccessRightsManager { get; set; }
        private IReadWriteAccessService ReadWriteAccessService { get; set; }

        public PropertyViewModel Create(IPropertyDescription propertyDescription, DomainObjectViewModelBase parentViewModel)
        {
            // An explicit "ViewModelType" entry wins over the type-based mapping below, but only
            // for the three names listed; any other value falls through to the "Type" lookup. Only
            // the interpolator view model also receives the parent view model.
            if (propertyDescription.ContainsMetaData("ViewModelType"))
            {
                var viewViewModelType = propertyDescription.GetMetaDataValue<string>("ViewModelType");
                if (viewViewModelType == "InterpolatorParameterViewModel")
                {
                    return new InterpolatorParameterViewModel(propertyDescription, ServiceProvider, resolveResource, CanParameterEditCondition, parentViewModel);
                }
                if (viewViewModelType == "StringBasedEnumParameterViewModel")
                {
                    return new StringBasedEnumParameterViewModel(propertyDescription, ServiceProvider, resolveResource, CanParameterEditCondition);
                }
                if (viewViewModelType == "ActiveKarMaskParameterViewModel")
                {
                    return new ActiveKarMaskParameterViewModel(propertyDescription, ServiceProvider, resolveResource, CanParameterEditCondition);
                }
            }

            // Without "Type" metadata the property is reported as unsupported and the caller gets
            // null.
            if (!propertyDescription.ContainsMetaData("Type"))
            {
                return CreateErrorParameterViewModel(propertyDescription);
            }

            var typeString = propertyDescription.GetMetaDataValue<string>("Type");
            // Type might be null, if Property is not fully mapped yet, e.g. _AcsMaps
            if (typeString == null)
            {
                return null;
            }
            // Type.GetType with a name that carries no assembly only searches the calling assembly
            // and the core library, so a type from another assembly comes back null here.
            var type = Type.GetType(typeString);
            // The fallbacks try three assemblies in this order and take the first hit; for a type
            // string "N.T" the candidates are "N.T, BelneVel.Atoms", then "N.T,
            // BelneVel.MadaConfiguration", then "N.T, BelneVel.AtomsServices".
            if (type == null)
            {
                // Append the name of Atoms assembly for better resolution
                type = Type.GetType(typeString + ", BelneVel.Atoms") ??
                       Type.GetType(typeString + ", BelneVel.MadaConfiguration") ??
                       Type.GetType(typeString + ", BelneVel.AtomsServices");
                if (type == null)
                {
                    return CreateErrorParameterViewModel(propertyDescription);
                }
            }
            // All comparisons below are exact type equality, so a subclass of one of these types
            // does not match and ends up at the final error case.
            if (type == typeof(Frame))
            {
                return new FrameParameterViewModel(propertyDescription,
                                                   ServiceProvider,
                                                   resolveResource,
                                                   CanParameterEditCondition,
                                                   true);
            }
            if (type == typeof(KrcTypes.DHart))
            {
                return new DHartParameterViewModel(propertyDescription,
                                                   ServiceProvider,
                                                   resolveResource,
                                                   CanParameterEditCondition);
            }
            if (type == typeof(KrcTypes.Fra))
            {
                return new DividerParameterViewModel(propertyDescription,
                                                   ServiceProvider,
                                                   resolveResource,
                                                   CanParameterEditCondition);
            }
            // Primitive types share the generic value/text view model; Int16 below is the same
            // type as short.
            if (type == typeof(string))
            {
                return new PropertyViewModelGeneric<string>(propertyDescription,
                                                            ServiceProvider,
                                                            resolveResource,
                                                            CanParameterEditCondition);
            }
            if (type == typeof(int))
            {
                return new PropertyViewModelGeneric<int>(propertyDescription,
                                                         ServiceProvider,
                                                         resolveResource,
                                                         CanParameterEditCondition);
            }
            if (type == typeof(uint))
            {
                return new PropertyViewModelGeneric<uint>(propertyDescription,
                                                         ServiceProvider,
                                                         resolveResource,
                                                         CanParameterEditCondition);
            }
            if (type == typeof(double))
            {
                return new PropertyViewModelGeneric<double>(propertyDescription,
                                                            ServiceProvider,
                                                            resolveResource,
                                                            CanParameterEditCondition);
            }
            if (type == typeof(Int16))
            {
                return new PropertyViewModelGeneric<short>(propertyDescription,
                                                              ServiceProvider,
                                                              resolveResource,
                                                              CanParameterEditCondition);
            }
            // bool gets its own view model instead of the generic one.
            if (type == typeof(bool))
            {
                return new BooleanParameterViewModel(propertyDescription, ServiceProvider, resolveResource, CanParameterEditCondition);
            }

            // Enums are tested only after the fixed types, and the view model receives the
            // resolved enum type itself; any other type, such as long or float, reaches the error
            // case after this.
            if (type.IsEnum)
            {
                return new EnumParameterViewModel(propertyDescription, ServiceProvider, resolveResource, CanParameterEditCondition, type);
            }

            return CreateErrorParameterViewModel(propertyDescription);
        }

        public PropertyViewModel Create(IPropertiesNode node, DomainObjectViewModelBase parentViewModel)
        {
            if (node.ContainsMetaData("IsNodeList") && node.GetMetaDataValue<bool>("IsNodeList"))
            {
                // The node-list flag must be both present and true; the list is then identified by
                // its name with the first six characters removed, e.g. "xxxxxxPrefilters" selects
                // the prefilter case. A name shorter than six characters makes Substring throw.
                var className = node.Name.Substring(6);
                switch (className)
                {
                    case "GlobalControlParameters":
                        return new GlobalControllerParametersViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
                    case "ControlParameters":
                        // Unlike every other case, the controller parameters view model also
                        // receives this creator.
                        return new ControllerParametersViewModel(node,
                                                                 ServiceProvider,
                                                                 resolveResource,
                                                                 CanParameterEditCondition,
                                                                 this);
                    case "AxisSequence":
                        return new AxisSequenceParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);

                    case "Prefilters":
                        // Prefilters and Postfilters share one view model type and differ only in
                        // the label string passed last.
                        return new FilterParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition, "Prefilter");
                    case "Postfilters":
                        return new FilterParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition, "Postfilter");
                    // HomePositions and any unknown list name produce null without a log entry,
                    // unlike the description overload.
                    case "HomePositions":
                    default:
                        return null;
                }
            }
            // Only the presence of "IsStruct" and "Type" is checked, not their values; a non-list
            // node lacking either throws instead of returning null.
            if (!node.ContainsMetaData("IsStruct"))
            {
                throw new ArgumentException("Node must be a struct!");
            }
            if (!node.ContainsMetaData("Type"))
            {
                throw new ArgumentException("Node must define a type info!");
            }
            // The struct type is matched exactly against the known struct types; Fra and DHart map
            // to the same view model types as in the description overload, through their node
            // constructors.
            var structType = StructConverter.GetType(node);
            if (structType == typeof(KrcTypes.Fra))
            {
                return new DividerParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
            }
            if (structType == typeof(KrcTypes.Spin))
            {
                return new SpinParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
            }
            if (structType == typeof(KrcTypes.DHart))
            {
                return new DHartParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
            }
            if (structType == typeof(KrcTypes.AccCar))
            {
                return new AccCarParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
            }
            if (structType == typeof(KrcTypes.CP))
            {
                return new CpParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
            }
            if (structType == typeof(KrcTypes.JerkStruc))
            {
                return new JerkStrucParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
            }
            if (structType == typeof(KrcTypes.MaxTool))
            {
                return new MaxToolParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
            }

            // Any other struct type gets the general struct view model, so a struct node never
            // yields null here.
            return new StructParameterViewModel(node, ServiceProvider, resolveResource, CanParameterEditCondition);
        }

        /// <summary>
        /// Writes a warning naming the property and returns null; every error path of the
        /// description overload hands this null to its caller.
        /// </summary>
        private ErrorParameterViewModel CreateErrorParameterViewModel(IPropertyDescription propertyDescription)
        {
            TraceLogger.Warning("Could not create PropertyViewModel for property '{0}'", propertyDescription.Name);
            return null;
        }
    }
}
