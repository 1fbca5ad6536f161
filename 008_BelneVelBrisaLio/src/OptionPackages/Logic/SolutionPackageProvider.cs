/*
 * Lists the option descriptions of all device controllers in the current cell, de-duplicated by
 * identifier and version, or an empty sequence when there is no cell or no controller collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class SolutionPackageProvider : ISolutionPackageProvider
    {
        private readonly IAtomsServices atomsServices;

        public SolutionPackageProvider([NotNull]   IAtomsServices atomsServices)
        {
            this.atomsServices = atomsServices ?? throw new ArgumentNullException(nameof(atomsServices));
        }

        [ItemNotNull]
        public IEnumerable<IOptionDescription> GetOptionsInCurrentProject()
        {
            var deviceControllers = atomsServices.TheCell?.DeviceControllers;
            if (deviceControllers == null)
            {
                return Enumerable.Empty<IOptionDescription>();
            }

            // The key joins both values, so identifier "A" with version 2 gives "A_2", and one
            // identifier with two versions stays as two entries.
            return deviceControllers
                  .SelectMany(x => x.Options)
                  .DistinctBy(x => $"{x.Identifier}_{x.Version}");
        }
    }
}
