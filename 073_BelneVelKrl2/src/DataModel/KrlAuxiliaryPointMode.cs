/*
 * Typed model of the KRL structure AUX_PT_MODE, which holds seven AUX_PT_VALUES components: ORI
 * and then E1 to E6. Each component is kept as a nullable KrlAuxiliaryPointValues field. The
 * KrlComponent attribute ties every property to its KRL component name, and its Order gives
 * positions 0 to 6, which match the order in the Declaration string. Every setter writes through
 * ChangeComponent, inherited from KrlTypedStruct, and passes the property name.
 */
namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// AUX_PT_MODE typed structure.
    /// </summary>
    [KrlTypeName("AUX_PT_MODE", Declaration = "STRUC AUX_PT_MODE AUX_PT_VALUES ORI, E1, E2, E3, E4, E5, E6")]
    public class KrlAuxiliaryPointMode : KrlTypedStruct, IKrlAuxiliaryPointMode
    {
        private KrlAuxiliaryPointValues? ori;

        [KrlComponent("ORI", Order = 0)]
        public KrlAuxiliaryPointValues? Ori
        {
            get { return this.ori; }
            // The string passed here is the C# property name "Ori", not the KRL name ORI, so
            // renaming the property means changing this literal as well.
            set { this.ChangeComponent(ref this.ori, value, "Ori"); }
        }

        private KrlAuxiliaryPointValues? e1;

        [KrlComponent("E1", Order = 1)]
        public KrlAuxiliaryPointValues? E1
        {
            get { return this.e1; }
            set { this.ChangeComponent(ref this.e1, value, "E1"); }
        }

        private KrlAuxiliaryPointValues? e2;

        [KrlComponent("E2", Order = 2)]
        public KrlAuxiliaryPointValues? E2
        {
            get { return this.e2; }
            set { this.ChangeComponent(ref this.e2, value, "E2"); }
        }

        private KrlAuxiliaryPointValues? e3;

        [KrlComponent("E3", Order = 3)]
        public KrlAuxiliaryPointValues? E3
        {
            get { return this.e3; }
            set { this.ChangeComponent(ref this.e3, value, "E3"); }
        }

        private KrlAuxiliaryPointValues? e4;

        [KrlComponent("E4", Order = 4)]
        public KrlAuxiliaryPointValues? E4
        {
            get { return this.e4; }
            set { this.ChangeComponent(ref this.e4, value, "E4"); }
        }

        private KrlAuxiliaryPointValues? e5;

        [KrlComponent("E5", Order = 5)]
        public KrlAuxiliaryPointValues? E5
        {
            get { return this.e5; }
            set { this.ChangeComponent(ref this.e5, value, "E5"); }
        }

        private KrlAuxiliaryPointValues? e6;

        [KrlComponent("E6", Order = 6)]
        public KrlAuxiliaryPointValues? E6
        {
            get { return this.e6; }
            set { this.ChangeComponent(ref this.e6, value, "E6"); }
        }

    }
}
