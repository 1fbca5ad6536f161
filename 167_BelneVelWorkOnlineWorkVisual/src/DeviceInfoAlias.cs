/*
 * Pairs an alias name and description with a function that computes the alias's replacement text
 * from a FullDeviceInfo. Replace just invokes that function. Name and function must not be null,
 * but description may be.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.WorkOnlineWorkVisual
{
    internal class DeviceInfoAlias
    {
        [NotNull]
        private readonly Func<FullDeviceInfo, string> replacementFunction;

        public DeviceInfoAlias([NotNull] string name, string description, [NotNull] Func<FullDeviceInfo, string> replacementFunction)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            Name = name;
            Description = description;
            if (replacementFunction == null)
                throw new ArgumentNullException(nameof(replacementFunction));

            this.replacementFunction = replacementFunction;
        }

        public string Description { get; }

        public string Name { get; }

        public string Replace(FullDeviceInfo deviceInfo)
        {
            return replacementFunction(deviceInfo);
        }
    }
}
