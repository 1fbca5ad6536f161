/*
 * A plain snapshot of a pedestal's series, height and weight.
 */
#region

using BelneVel.MadaConfiguration.Interfaces;

#endregion

namespace BelneVel.MadaConfiguration.Parameters.LinearUnit
{
    public struct PedestalStruct
    {
        /// <summary>
        /// Copies the values once, so later changes to the pedestal do not reach the struct.
        /// </summary>
        public PedestalStruct(IPedestal pedestal)
        {
            Series = pedestal.Series;
            Height = pedestal.Height.Value;
            Weight = pedestal.Weight.Value;
        }

        public string Series { get; set; }

        public int Height{ get; set; }

        public float Weight{ get; set; }
    }
}
