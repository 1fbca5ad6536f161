/*
 * One pedestal option inside a variation, read from its own properties node. Its series comes from
 * the parent variation. It also acts as an equality comparer that treats pedestals as equal when
 * their heights match.
 */
#region

using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace BelneVel.MadaConfiguration.Parameters.LinearUnit
{
    public class Pedestal : NodeParameters, IPedestal, IEqualityComparer<IPedestal>
    {
        private const string PositionsPath = "Positions";
        private const string PatchesPath = "Patches";

        /// <summary>
        /// Set by Variation when it creates each pedestal, so Series can read the variation's
        /// value.
        /// </summary>
        public IVariation Parent{ get; set; }

        public Pedestal(IPropertiesAccessor propertiesAccessor,
                        IAccessRightsManager accessRightsManager,
                        IEnvironmentContext context,
                        IVariation parent) : base(propertiesAccessor,
                                                  accessRightsManager,
                                                  context)
        {
            Parent = parent;
        }

        #region Functions

        /// <summary>
        /// Both sides must be non-null; after that, only Height decides equality, and weight,
        /// positions and series are ignored.
        /// </summary>
        public bool Equals(IPedestal x,
                           IPedestal y)
        {
            return y != null
                   && x != null
                   && x.Height.Value == y.Height.Value;
        }

        public int GetHashCode(IPedestal obj)
        {
            // Hashes only Height, in line with Equals; a null pedestal hashes to 0.
            return obj?.Height.Value.GetHashCode() ?? 0;
        }
        #endregion

        #region Data

        private IProperty<int> height;
        /// <summary>
        /// Read from the "Height" property directly on this node.
        /// </summary>
        public IProperty<int> Height => height ?? (height = new PropertyDescription<int>(PropertiesAccessor, accessRightsManager, "Height"));

        private IProperty<float> weight;
        public IProperty<float> Weight => weight ?? (weight = new PropertyDescription<float>(PropertiesAccessor, accessRightsManager, "Weight"));

        private IPropertiesList<IProperty<double>> positions;
        /// <summary>
        /// Each entry is a double property under "Positions", created by name through
        /// GetPropertyDescription.
        /// </summary>
        public IPropertiesList<IProperty<double>> Positions => positions ?? (positions = new ExtendedPropertiesList<IProperty<double>>(
                                                                                 PropertiesAccessor,
                                                                                 (p, n) => GetPropertyDescription<double>(PositionsPath, n),
                                                                                 PositionsPath));

        /// <summary>
        /// Joins the position values with "°, ", so positions 0 and 90 give "0°, 90". An empty list
        /// gives an empty string.
        /// </summary>
        public string PositionsText => Positions == null || !Positions.Any() ? string.Empty : string.Join("°, ", Positions.Select(p => p.Value));

        /// <summary>
        /// Empty when there is no parent or the parent's Series does not exist.
        /// </summary>
        public string Series => Parent == null || !Parent.Series.Exists ? string.Empty : Parent.Series.Value;

        #endregion
    }
}
