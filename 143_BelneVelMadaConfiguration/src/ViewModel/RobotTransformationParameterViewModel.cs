/*
 * Groups the robot transformation parameters under one resource key and acts as their validation
 * context. It forwards every context call to a single RobotTransformationValidationContext created
 * on first use. Items arrive only through AddParameter, since InitializeItems yields nothing.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
    using System;
    using System.Collections.Generic;
    using Common.LockHandling;
    using Atoms.KinematicMachine;

    public class RobotTransformationParameterViewModel : ItemsPropertyViewModel, IValidationContext
    {
        private IValidationContext contextImpl;

        public RobotTransformationParameterViewModel(IKinematicMachine machine, IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
            : base(machine, serviceProvider, resolveResource, canParameterEditCondition)
        {
            ResourceKey = "RobotTransformationParameters";
            GroupKey = "RobotTransformationParameters";
        }

        public override string Name => ResolveResource(ResourceKey);

        public void AddParameter(PropertyViewModel parameter)
        {
            // Hidden parameters are neither listed nor watched for dirty changes.
            if (parameter.IsVisible)
            {
                parameter.IsDirtyChanged += OnDirtyChanged;
                Items.Add(parameter);
            }
        }

        protected override IEnumerable<PropertyViewModel> InitializeItems()
        {
            yield break;
        }

        public IValidationContext ContextImpl
        {
            // Created on first access and reused, so all members registered through Add share one
            // rule set and one error cache.
            get { return contextImpl ?? (contextImpl = new RobotTransformationValidationContext(ResolveResource)); }
        }

        /// <inheritdoc />
        public void Validate(IValidationContextMember sender)
        {
            ContextImpl.Validate(sender);
        }

        /// <inheritdoc />
        public void Add(IValidationContextMember memberToAdd)
        {
            ContextImpl.Add(memberToAdd);
        }

        /// <inheritdoc />
        public void Remove(IValidationContextMember memberToRemove)
        {
            ContextImpl.Remove(memberToRemove);
        }

        /// <inheritdoc />
        public string GetError(IValidationContextMember sender)
        {
            return ContextImpl.GetError(sender);
        }
    }
}
