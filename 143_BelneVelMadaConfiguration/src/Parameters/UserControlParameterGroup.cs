/*
 * Represents one named group of user control parameters that holds two nested lists: control
 * parameters and global control parameters. Both lists are built on first read and cached. Each
 * list turns the nodes it finds into ControlParameter or GlobalControlParameter objects through
 * the private factories. The group name is the underlying node's own name.
 */
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.Interfaces;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration.Parameters
{
    internal class UserControlParameterGroup : NodeParameters, IUserControlParameterGroup
    {
        private IPropertiesNodeList<IGlobalControlParameter> globalControlParameters;
        private IPropertiesNodeList<IControlParameter> controlParameters;

        public UserControlParameterGroup(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        public IPropertiesNodeList<IControlParameter> ControlParameters
        {
            // Unlike the top-level list in DriveParametersKrc, this path has no Mada\Krc prefix.
            // It is passed together with this group's accessor.
            get { return controlParameters ?? (controlParameters = new PropertiesNodeList<IControlParameter>(this.PropertiesAccessor, CreateControlParameter, "ControlParameters")); }
        }

        public IPropertiesNodeList<IGlobalControlParameter> GlobalControlParameters
        {
            get { return globalControlParameters ?? (globalControlParameters = new PropertiesNodeList<IGlobalControlParameter>(this.PropertiesAccessor, CreateGlobalParameter, "GlobalControlParameters")); }
        }

        public string GroupName
        {
            get { return PropertiesAccessor.Node.Name; }
            // Renaming writes straight to the node rather than to a DisplayName property, so a
            // group keeps no separate fallback name the way the parameters do.
            set { PropertiesAccessor.Node.Name = value; }
        }

        private IControlParameter CreateControlParameter(IPropertiesNode node)
        {
            // Built the same way as in DriveParametersKrc: a per-node accessor, the shared rights
            // manager and context, and the node's simple name as the fallback name.
            return new ControlParameter(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context, node.SimpleName());
        }

        private IGlobalControlParameter CreateGlobalParameter(IPropertiesNode node)
        {
            return new GlobalControlParameter(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context, node.SimpleName());
        }
    }
}
