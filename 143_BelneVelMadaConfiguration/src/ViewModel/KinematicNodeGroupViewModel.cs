using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using System;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel of a KinematicNodeGroup
    /// </summary>
    public sealed class KinematicNodeGroupViewModel : DomainObjectViewModel<IKinematicNodeGroup>
    {
        // constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicNodeGroupViewModel" /> class.
        /// </summary>
        /// <param name="nodeGroup">The node group.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resolve resource.</param>
        /// <param name="canParameterEditCondition">The can parameter edit condition.</param>
        /// <exception cref="ArgumentNullException">nodeGroup
        /// or
        /// resolveResource</exception>
        public KinematicNodeGroupViewModel([NotNull] IKinematicNodeGroup nodeGroup, IServiceProvider serviceProvider, [NotNull] Func<string, string> resolveResource, LockCondition canParameterEditCondition)
            : base(nodeGroup, serviceProvider, resolveResource, canParameterEditCondition)
        {
            // Every parameter of the group is listed and subscribed, whatever its visibility.
            foreach (PropertyViewModel propertyViewModel in GetParameters())
            {
                propertyViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
                Parameters.Add(propertyViewModel);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicNodeGroupViewModel" /> class.
        /// </summary>
        /// <param name="nodeGroup">The node group.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">Resolves the resource.</param>
        public KinematicNodeGroupViewModel(IKinematicNodeGroup nodeGroup, IServiceProvider serviceProvider, Func<string, string> resolveResource)
            : this(nodeGroup, serviceProvider, resolveResource, null)
        {
        }
    }
}
