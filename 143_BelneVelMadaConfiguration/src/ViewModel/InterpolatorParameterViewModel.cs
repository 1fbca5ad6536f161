/*
 * Offers the interpolator choice for a kinematic node property: the fixed entry "KRC" plus the
 * names of the extensions read from the configuration service. Setting Value walks up from the
 * property owner to the nearest kinematic node. For "KRC" it hides the EMI interface parameter;
 * for any other name it shows that parameter and lets the matching extension component initialize
 * the node's properties. The EMI parameter is changed inside an object store transaction, and only
 * when the node's parent machine has a controller. After the base value is stored, the parent view
 * model is asked to rebuild its parameters, so shown or hidden entries appear at once.
 */
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Common.LockHandling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel of a StringSelectionParameter for the available interpolators
    /// </summary>
    public class InterpolatorParameterViewModel : StringSelectionParameterViewModel
    {
        // private fields
        private InterpolatorExtensions _extensions;

        // constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterpolatorParameterViewModel"/> class.
        /// </summary>
        /// <param name="propertyOwner">The property owner.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resource resolve function.</param>
        /// <param name="canParameterEditCondition">The parameter lock condition.</param>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <exception cref="ArgumentNullException">parentViewModel</exception>
        public InterpolatorParameterViewModel([JetBrains.Annotations.NotNull] IPropertyDescription propertyOwner, [JetBrains.Annotations.NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, 
            LockCondition canParameterEditCondition, [JetBrains.Annotations.NotNull] DomainObjectViewModelBase parentViewModel)
            : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
        {
            // The parent is checked here because every accepted Value change ends with a call to
            // ParentViewModel.UpdateParameters.
            if (parentViewModel == null)
            {
                throw new ArgumentNullException(nameof(parentViewModel));
            }
            ParentViewModel = parentViewModel;
            // InitValues runs after the base constructor, so PropertyOwner is already set when
            // services are looked up through it.
            InitValues();
        }

        // public properties
        /// <summary>
        /// The Mada- KinematicMachines ViewModel.
        /// </summary>
        public DomainObjectViewModelBase ParentViewModel { get; private set; }

        /// <summary>
        /// Setter for the value property
        /// </summary>
        public override string Value
        {
            set
            {
                // An unchanged value returns early, so no extension is initialized again and the
                // parent's parameters are not rebuilt.
                if (value == currentValue)
                {
                    return;
                }
                // "KRC" is the entry InitValues always puts first; choosing it calls no component
                // and only hides the EMI parameter.
                if (value == "KRC")
                {
                    // first set the axis config to the initial state, if it was previously overwritten!
                    IKinematicNode endNode = GetNode(PropertyOwner);
                    ShowEmiParameter(endNode, false);
                }
                else
                {
                    // The name must match one of the extensions loaded in InitValues; First throws
                    // InvalidOperationException when none matches.
                    InterpolatorExtension extension = _extensions.Extensions.First(e => e.Name.Equals(value));
                    // get component
                    IComponent component = PropertyOwner.GetService<ISyritiaComponentFramework>().GetComponent(extension.ComponentName);
                    // Both lookup checks throw before the node is touched, so a missing or wrongly
                    // typed component leaves the node's settings and the stored value as they
                    // were.
                    if (component == null)
                    {
                        throw new SyritiaComponentNotFoundException("The component was not found");
                    }
                    IInterpolatorExtension iExtension = component as IInterpolatorExtension;
                    if (iExtension == null)
                    {
                        throw new InvalidOperationException("The component " + extension.ComponentName + " does not implement the IInterpolatorExtension interface !");
                    }
                    // initialize the axis config of the endnode with values of the interpolator extension component
                    IKinematicNode endNode = GetNode(PropertyOwner);
                    // The EMI parameter is made visible before the component writes its initial
                    // values to the end node.
                    ShowEmiParameter(endNode, true);
                    iExtension.InitializeProperties(endNode);
                }
                // The base value is stored only after the node has been updated; if any step above
                // throws, Value keeps its old entry.
                base.Value = value;
                // update parameters
                ParentViewModel.UpdateParameters();
            }
        }

        // private methods

        /// <summary>
        /// Gets the device controler
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        private IDeviceController GetController(IKinematicNode node)
        {
            // Returns null when the node's parent is not a kinematic machine or the machine has no
            // controller; ShowEmiParameter then changes nothing.
            IKinematicMachine machine = node.Parent as IKinematicMachine;
            return machine?.Controller;
        }

        /// <summary>
        /// Gets the node.
        /// </summary>
        /// <param name="propertyOwner">The property owner.</param>
        /// <returns></returns>
        private IKinematicNode GetNode(IDomainObject propertyOwner)
        {
            // Climbs the Parent chain one step per call until an object that is a kinematic node
            // is found; a property nested two levels below a node is resolved after two steps.
            IKinematicNode node = propertyOwner as IKinematicNode;
            if (node != null)
            {
                return node;
            }
            return GetNode(propertyOwner.Parent);
        }

        /// <summary>
        /// Initializes the values.
        /// </summary>
        private void InitValues()
        {
            // "KRC" is added first so it is offered even when no configuration service or no
            // extension list exists.
            Values = new List<string> { "KRC" };

            // Without a configuration service _extensions stays null and the list holds only
            // "KRC".
            var configService = PropertyOwner.GetService<ISyritiaConfigurationService>();
            if (configService == null)
            {
                return;
            }
            _extensions = new InterpolatorExtensions(configService);

            if (_extensions.Extensions == null)
            {
                return;
            }
            foreach (var extension in _extensions.Extensions)
            {
                Values.Add(extension.Name);
            }
        }

        /// <summary>
        /// Switches the EMI interface parameter for the WorkVisual tool: showing grants Write and
        /// Read, hiding sets Hidden and ReadOnly.
        /// </summary>
        private void ShowEmiParameter(IKinematicNode node, bool show)
        {
            IParametersFactory paramsFactory = PropertyOwner.GetService<IMadaServicesFactory>();
            IDeviceController controller = GetController(node);
            if      (controller != null)
            {
                IKinematicNodeParameters paramsNode = paramsFactory.GetParameters<IKinematicNodeParameters>(node, new WorkVisualEnvironmentContext(controller));
                using (OsTrans trans = new OsTrans(node))
                {
                    // A missing parameter is first created with false, so the access rights below
                    // always apply to an existing value.
                    if (!paramsNode.EmiInterfaceEnabled.Exists)
                    {
                        paramsNode.EmiInterfaceEnabled.Value = false;   // not enabled by default
                    }
                    if (show)
                    {
                        paramsNode.EmiInterfaceEnabled.SetAccessRight(null, KnownTools.WorkVisual, AccessRights.All, AccessRights.Write | AccessRights.Read);
                    }
                    else
                    {
                        paramsNode.EmiInterfaceEnabled.SetAccessRight(null, KnownTools.WorkVisual, AccessRights.All, AccessRights.Hidden | AccessRights.ReadOnly);
                    }
                    // EndUpdate is reached only when no step inside the transaction has thrown.
                    trans.EndUpdate();
                }
            }
        }
    }
}
