/*
 * Exposes the configuration proposal data for a linear unit, read through the base properties
 * accessor. Scalar values come from "Mada/ConfigurationProposal", and the variation nodes come
 * from its "Variations" child path. Each accessor is created on first use and cached.
 */
#region

using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.MadaConfiguration.Interfaces;

#endregion

namespace BelneVel.MadaConfiguration.Parameters.LinearUnit
{
    internal class LinearUnitConfigurationProposal : NodeParameters, ILinearUnitConfigurationProposal
    {
        private readonly string propertiesPath;
        private readonly string variationsPath;

        public LinearUnitConfigurationProposal(IPropertiesAccessor propertiesAccessor,
                                               IAccessRightsManager accessRightsManager,
                                               IEnvironmentContext context) : base(propertiesAccessor,
                                                                                   accessRightsManager,
                                                                                   context)
        {
            // Fixed paths: values come from "Mada/ConfigurationProposal", and variations from
            // "Mada/ConfigurationProposal/Variations".
            propertiesPath = "Mada/ConfigurationProposal";
            variationsPath = propertiesPath + "/Variations";
        }

        /// <summary>
        /// Backs CarriageWeight despite its shorter name.
        /// </summary>
        private IProperty<float> weight;
        public IProperty<float> CarriageWeight => weight ?? (weight = GetPropertyDescription<float>(propertiesPath, "CarriageWeight"));

        private IProperty<float> tenderCarriageWeight;
        public IProperty<float> TenderCarriageWeight => tenderCarriageWeight ?? (tenderCarriageWeight = GetPropertyDescription<float>(propertiesPath, "TenderCarriageWeight"));

        private IProperty<bool> supportsCarriageRotation;
        public IProperty<bool> SupportsCarriageRotation => supportsCarriageRotation ?? (supportsCarriageRotation = GetPropertyDescription<bool>(propertiesPath, "SupportsCarriageRotation"));

        private IPropertiesNodeList<IVariation> variations;
        /// <summary>
        /// Each node found under the variations path becomes a Variation with its own node
        /// accessor, sharing this object's rights manager and context.
        /// </summary>
        public IPropertiesNodeList<IVariation> Variations => variations ?? (variations = new PropertiesNodeList<IVariation>(
            PropertiesAccessor,
            node => new Variation(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context),
            variationsPath));
    }
}
