using System.Collections.ObjectModel;

namespace BelneVel.RuntimeTools.RobotExchange.Interfaces
{
    /// <summary>
    /// The stored settings of the robot exchange: catalog folder, project names and target controllers.
    /// </summary>
    public interface IRobotExchangeConfiguration
    {
        string DefaultCatalogPath { get; set; }

        string RobotExchangeProjectName { get; set; }

        string RobotExchangeProjectTemplateName { get; set; }

        Collection<Target> Targets { get; set; }
    }
}
