/*
 * Describes a movement's position as a structure whose values carry KRL entry names, in Cartesian
 * (E6POS) or joint (E6AXIS) form. Both forms share a base class that holds E1 to E6. The base
 * class also resolves the display and variable names through the provider's name generators, using
 * the HelpPoint key for help points and the Point key otherwise. IsHomePos and IsGlobalPos
 * classify the position by matching those names against regular expressions.
 */
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.Krl.Attributes;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using System.Text.RegularExpressions;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    [ValueNamePrefix("Landalia")]
    public class PositionBaseStructure : GenericStructure
    {
        private readonly MovementBase provider;
        /// <summary>
        /// Fixed at construction; chooses between the HelpPoint and Point keys for both DisplayName
        /// and VariableName.
        /// </summary>
        private readonly bool isHelpPoint;

        public PositionBaseStructure(MovementBase provider, bool isHelpPoint)
            : base(provider.Configuration)
        {
            this.provider = provider;
            this.isHelpPoint = isHelpPoint;
        }

        /// <summary>
        /// The provider the position belongs to; positions computed from it belong to it too.
        /// </summary>
        internal MovementBase Provider => this.provider;

        [IsKrlEntry]
        public double E1 { get; set; }

        [IsKrlEntry]
        public double E2 { get; set; }

        [IsKrlEntry]
        public double E3 { get; set; }

        [IsKrlEntry]
        public double E4 { get; set; }

        [IsKrlEntry]
        public double E5 { get; set; }

        [IsKrlEntry]
        public double E6 { get; set; }

        public string DisplayName
        {
            get
            {
                // The name is looked up on every read, so it follows later changes made through
                // the name generator.
                return this.isHelpPoint
                           ? this.provider.NameGeneratorDisplay.GetCurrentDisplayName("HelpPoint")
                           : this.provider.NameGeneratorDisplay.GetCurrentDisplayName("Point");
            }
        }

        public bool IsHomePos
        {
            get
            {
                // The pattern is anchored and case-insensitive, so HOME, home and HOME12 match,
                // while HOME_1 and MYHOME do not.
                return Regex.IsMatch(this.DisplayName, @"^HOME\d*$", RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);
            }
        }

        public bool IsGlobalPos
        {
            get
            {
                // The pattern is unanchored and case-sensitive: gXP1 and mygXA match, but a bare
                // gX or GXP1 does not.
                return Regex.IsMatch(this.VariableName, @"gX.+", RegexOptions.CultureInvariant | RegexOptions.Compiled);
            }
        }

        public override string VariableName
        {
            get
            {
                return this.isHelpPoint ? this.provider.NameGeneratorVariable["HelpPoint"] : this.provider.NameGeneratorVariable["Point"];
            }
        }
    }

    [KrlType("E6POS")]
    public class PositionCartesianStructure : PositionBaseStructure
    {
        public PositionCartesianStructure(MovementBase provider, bool isHelpPoint)
            : base(provider, isHelpPoint)
        {
        }

        [IsKrlEntry]
        public double A { get; set; }

        [IsKrlEntry]
        public double B { get; set; }

        [IsKrlEntry]
        public double C { get; set; }

        /// <summary>
        /// Status and Turn are written under the KRL entry names S and T rather than under their
        /// property names.
        /// </summary>
        [IsKrlEntry("S")]
        public int Status { get; set; }

        [IsKrlEntry("T")]
        public int Turn { get; set; }

        [IsKrlEntry]
        public double X { get; set; }

        [IsKrlEntry]
        public double Y { get; set; }

        [IsKrlEntry]
        public double Z { get; set; }
    }

    [KrlType("E6AXIS")]
    public class PositionJointStructure : PositionBaseStructure
    {
        public PositionJointStructure(MovementBase provider, bool isHelpPoint)
            : base(provider, isHelpPoint)
        {
        }

        /// <summary>
        /// The joint values A1 to A6 sit alongside the E1 to E6 values inherited from the base
        /// class.
        /// </summary>
        [IsKrlEntry]
        public double A1 { get; set; }

        [IsKrlEntry]
        public double A2 { get; set; }

        [IsKrlEntry]
        public double A3 { get; set; }

        [IsKrlEntry]
        public double A4 { get; set; }

        [IsKrlEntry]
        public double A5 { get; set; }

        [IsKrlEntry]
        public double A6 { get; set; }
    }
}
