/*
 * Typed model of CIRC_MODE, which nests an AUX_PT_MODE and a TARGET_PT_MODE component. Both
 * properties are typed by interface, so each KrlComponent attribute names the concrete class for
 * its component through Type: KrlAuxiliaryPointMode at order 0 and KrlTargetPointMode at order 1.
 */
namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// CIRC_MODE typed structure.
    /// </summary>
    [KrlTypeName("CIRC_MODE", Declaration = "STRUC CIRC_MODE AUX_PT_MODE AUX_PT,TARGET_PT_MODE TARGET_PT")]
    public class KrlCircMode : KrlTypedStruct, IKrlCircMode
    {
        private IKrlAuxiliaryPointMode auxiliaryPoint;
        private IKrlTargetPointMode targetPoint;

        [KrlComponent("AUX_PT", Order = 0, Type = typeof(KrlAuxiliaryPointMode))]
        public IKrlAuxiliaryPointMode AuxiliaryPoint
        {
            get { return this.auxiliaryPoint; }
            set { this.ChangeComponent(ref this.auxiliaryPoint, value, "AuxiliaryPoint"); }
        }

        [KrlComponent("TARGET_PT", Order = 1, Type = typeof(KrlTargetPointMode))]
        public IKrlTargetPointMode TargetPoint
        {
            get { return this.targetPoint; }
            set { this.ChangeComponent(ref this.targetPoint, value, "TargetPoint"); }
        }
    }
}
