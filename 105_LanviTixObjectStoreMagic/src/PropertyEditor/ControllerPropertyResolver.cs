/*
 * Offers ControllerProperties to the property editor through a MEF export. CanHandle accepts a
 * selected IRobotController whose component passes IsKssRobot and resolves to a device controller.
 * GetProperties resolves that same device controller and builds the property box with the
 * application and the shared configuration service.
 */
using Syritia.Components;
using LanviTix.AtomsUtils;
using LanviTix.Properties;
using LanviTix.ProgrammingCore.Conversion;
using System.ComponentModel.Composition;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.PropertyEditor
{
    /// <summary>
    /// Exports a provider for the properties of a RobotControllerObject.
    /// </summary>
    [Export(typeof(IPropertyResolver))]
    public class ControllerPropertyResolver : IPropertyResolver
    {
        [ImportingConstructor]
        public ControllerPropertyResolver(IApplication application, IAtomsResolver atomsResolver, ISyritiaComponentFramework componentFramework)
        {
            this.application = application;
            this.atomsResolver = atomsResolver;
            // The configuration service is looked up once here and passed to every
            // ControllerProperties this resolver creates.
            this.syritiaConfigurationService = Utils.GetService<ISyritiaConfigurationService>(componentFramework);
        }

        public int Priority => 11;

        public bool CanHandle(object selectedObject)
        {
            if (selectedObject is IRobotController controller)
            {
                // robot must be a KRC robot and also has a device controller
                var component = controller.Node.Component;
                // Both conditions are required; a controller without a resolvable device
                // controller is left to other resolvers.
                if (component.IsKssRobot() && this.atomsResolver.GetDomainObject<BelneVel.Atoms.Device.IDeviceController>(component) != null)
                {
                    return true;
                }
            }

            return false;
        }

        public IPropertyBox GetProperties(object selectedObject)
        {
            // The cast assumes CanHandle accepted the object; any other object throws
            // InvalidCastException here.
            var component = ((IRobotController)selectedObject).Node.Component;
            var deviceController = this.atomsResolver.GetDomainObject<BelneVel.Atoms.Device.IDeviceController>(component);
            return new ControllerProperties(this.application, component, deviceController, this.syritiaConfigurationService);
        }

        private readonly IApplication application;

        private readonly IAtomsResolver atomsResolver;

        private readonly ISyritiaConfigurationService syritiaConfigurationService;
    }
}
