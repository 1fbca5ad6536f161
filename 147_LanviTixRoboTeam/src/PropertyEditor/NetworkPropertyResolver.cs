using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.PropertyEditor
{
    /// <summary>
    /// Resolves network properties.
    /// </summary>
    [Export(typeof(IPropertyResolver))]
    public class NetworkPropertyResolver : IPropertyResolver
    {
        private readonly IApplicationContext applicationContext;
        private readonly IMessageBoxService messageBox;

        [ImportingConstructor]
        public NetworkPropertyResolver(IApplicationContext applicationContext, IMessageBoxService messageBox)
        {
            this.applicationContext = applicationContext;
            this.messageBox = messageBox;
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        public int Priority => 10;

        /// <summary>
        /// Gets a value indicating whether the resolver has resolva able properties for the selected object.
        /// </summary>
        /// <param name="selectedObject">
        /// The selected object.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the resolver has with resolva able properties; otherwise <see langword="false" />.
        /// </returns>
        public bool CanHandle(object selectedObject)
        {
            // In the context whose Id is "Author" this resolver offers nothing, even for networks
            // and teams.
            if (applicationContext.Current?.Id == "Author")
            {
                return false;
            }

            return IsRobotNetworkSelected(selectedObject, out _)
                   || IsRoboTeamSelected(selectedObject, out _);
        }

        /// <summary>
        /// Gets the properties for the selected object.
        /// </summary>
        /// <param name="selectedObject">
        /// The selected object.
        /// </param>
        /// <returns>
        /// A property box; or <see langword="null"/> if there are no properties for the object.
        /// </returns>
        public IPropertyBox GetProperties(object selectedObject)
        {
            // A network is checked before a team, so an object that qualifies as both gets the
            // network properties.
            if (IsRobotNetworkSelected(selectedObject, out IRobotNetwork network))
            {
                return new RobotNetworkProperties(network, messageBox);
            }

            if (IsRoboTeamSelected(selectedObject, out IRoboTeam roboTeam))
            {
                return new RoboTeamProperties(roboTeam, messageBox);
            }

            return null;
        }

        private static bool IsRoboTeamSelected(object selectedObject, out IRoboTeam team)
        {
            team = null;

            // A node with a team behavior wins over a team provider; the provider is only asked
            // when the node yields no team.
            if (selectedObject is ISimNode node)
            {
                team = node.GetRoboTeamBehavior();
                if (team != null)
                {
                    return true;
                }
            }

            if (selectedObject is IRoboTeamProvider provider)
            {
                team = provider.RoboTeam;
                if (team != null)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsRobotNetworkSelected(object selectedObject, out IRobotNetwork network)
        {
            network = null;

            if (!(selectedObject is ISimComponent component))
            {
                return false;
            }

            // Only the component's root node is checked for a network behavior; behaviors on child
            // nodes are not seen.
            network = component.RootNode.GetRobotNetworkBehavior();
            return network != null;
        }
    }
}
