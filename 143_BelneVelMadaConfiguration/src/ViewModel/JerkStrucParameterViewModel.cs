using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.KrcTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel of the JerkStruc
    /// </summary>
    /// <seealso cref="PropertyViewModelGeneric{JerkStruc}" />
    public class JerkStrucParameterViewModel : PropertyViewModelGeneric<JerkStruc>
    {
        // constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="JerkStrucParameterViewModel"/> class.
        /// </summary>
        /// <param name="propertyOwner">The property owner.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resolve resource.</param>
        /// <param name="canParameterEditCondition">The can parameter edit condition.</param>
        public JerkStrucParameterViewModel(IPropertiesNode propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource,
            LockCondition canParameterEditCondition)
            : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
        {
            // set the resource key
            ResourceKey = propertyOwner.SimpleName();

            // The items read Value when they are created, so this must run after the base
            // constructor.
            InitItems();
        }

        // public properties
        /// <summary>
        /// Gets the node.
        /// </summary>
        public IPropertiesNode Node
        {
            get
            {
                return PropertyOwner as IPropertiesNode;
            }
        }

        /// <summary>
        /// Gets or sets the jerk structure items.
        /// </summary>
        public IList<JerkStrucItem> JerkStrucItems { get; private set; }

        /// <summary>
        /// Gets the e6-axis.
        /// </summary>
        public E6AxisParameterViewModel Ax { get; private set; }

        /// <summary>
        /// Determines whether the value is dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // Only the Cp and Ori items count. Changes made through the Ax view model do not
                // make this parameter dirty.
                return JerkStrucItems.Any(i => i.IsDirty);
            }
        }

        // public methods

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save()
        {
            // The value is saved first, so the items then take the saved value as their new
            // baseline and report clean.
            base.Save();
            foreach (var item in JerkStrucItems)
            {
                item.ResetDirtyState();
            }
            RaiseIsDirtyChanged();
        }

        // private methods

        /// <summary>
        /// Initializes the jerk struc items.
        /// </summary>
        private void InitItems()
        {
            // The items are bound as plain floating-point numbers.
            ParameterType = "NumericFloat";
            JerkStrucItems = new List<JerkStrucItem>
                           {
                               new JerkStrucItem(this, "Cp"),
                               new JerkStrucItem(this, "Ori")
                           };

            foreach (JerkStrucItem item in JerkStrucItems)
            {
                // Dirty changes on the items are forwarded so the parent view model sees them.
                item.IsDirtyChanged += OnFrameIsDirtyChanged;
            }
            // Ax is edited through its own view model on the child node "Ax", not as a
            // JerkStrucItem.
            Ax = new E6AxisParameterViewModel(Node.GetNode("Ax"), ServiceProvider, ResolveResource, ParameterLockCondition);
        }

        /// <summary>
        /// Called when [frame is dirty changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnFrameIsDirtyChanged(object sender, EventArgs eventArgs)
        {
            RaiseIsDirtyChanged();
        }
    }
}
