/*
 * Reports whether a robot component's device controller lists an option with the given display
 * name, using the imported resolver to find the controller from the component's controller path
 * property.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using LanviTix.Programming.TechnologyCore;
using BelneVel.Atoms.Device;

namespace LanviTix.AtomsUtils
{
    [Export(typeof(IOptionPackageInfo))]
    public class OptionPackageInfo : IOptionPackageInfo
    {
        private readonly IAtomsResolver atomsResolver;

        [ImportingConstructor]
        public OptionPackageInfo([Import] IAtomsResolver atomsResolver)
        {
            this.atomsResolver = atomsResolver;
        }

        public bool IsOptionInstalled(ISimComponent robot, string optionName)
        {
            if (robot == null)
            {
                throw new ArgumentNullException(nameof(robot));
            }
            if (optionName == null)
            {
                throw new ArgumentNullException(nameof(optionName));
            }

            // Unlike GetDeviceController, this reads only the controller path and has no
            // active-device fallback, so a missing path means false.
            IDeviceController deviceController = atomsResolver.GetDomainObject<IDeviceController>(robot);
            if (deviceController == null)
            {
                return false;
            }
            // Compares display names exactly and case-sensitively.
            return deviceController.Options.Any(x => x.DisplayName == optionName);
        }
    }
}
