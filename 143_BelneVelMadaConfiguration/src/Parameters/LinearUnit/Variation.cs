/*
 * One linear unit variation: its name, its series, and the pedestal options under its "Pedestals"
 * child nodes.
 */
#region

using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

#endregion

namespace BelneVel.MadaConfiguration.Parameters.LinearUnit
{
    internal class Variation : NodeParameters, IVariation
    {
        public Variation(IPropertiesAccessor propertiesAccessor,
                         IAccessRightsManager accessRightsManager,
                         IEnvironmentContext context) : base(propertiesAccessor,
                                                             accessRightsManager,
                                                             context)
        {
        }

        private IProperty<string> name;
        public IProperty<string> Name => name ?? (name = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "Name"));

        private IProperty<string> series;
        /// <summary>
        /// Pedestals read this value through their Parent to fill in their own Series.
        /// </summary>
        public IProperty<string> Series => series ?? (series = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "Series"));

        private IPropertiesNodeList<IPedestal> pedestals;
        
        /// <summary>
        /// Passes this variation as parent to each Pedestal, so pedestals report this variation's
        /// Series. Each pedestal gets an accessor scoped to its own node. The list is built once
        /// and cached.
        /// </summary>
        public IPropertiesNodeList<IPedestal> Pedestals => pedestals ?? (pedestals = new PropertiesNodeList<IPedestal>(
                                                                            PropertiesAccessor,
                                                                            node => new Pedestal(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context, this),
                                                                            "Pedestals"));
    }
}
