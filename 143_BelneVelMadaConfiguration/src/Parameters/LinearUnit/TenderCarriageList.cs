/*
 * Wraps the "Tenders" child nodes of a properties node as a list of tender carriages. Each
 * carriage gets an accessor scoped to its own node, sharing the rights manager and context.
 */
#region

using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Interfaces.LinearUnit;

#endregion

namespace BelneVel.MadaConfiguration.Parameters.LinearUnit
{
    public class TenderCarriageList : NodeParameters
    {
        public TenderCarriageList(IPropertiesAccessor propertiesAccessor,
                                  IAccessRightsManager accessRightsManager,
                                  IEnvironmentContext context) : base(propertiesAccessor,
                                                                      accessRightsManager,
                                                                      context)
        {
        }

        private IPropertiesNodeList<ITenderCarriage> tenders;
        /// <summary>
        /// The list is built on first access and cached. Its factory turns each child node into a
        /// TenderCarriage, using the node accessor the properties accessor returns for that node.
        /// </summary>
        public IPropertiesNodeList<ITenderCarriage> Tenders => tenders ?? (tenders = new PropertiesNodeList<ITenderCarriage>(
                                                                                       PropertiesAccessor,
                                                                                       node => new TenderCarriage(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context),
                                                                                       "Tenders"));
    }
}
