/*
 * The 8.3 machine data layout. Transformation ids gain a "Trafo_" prefix, the ExAxNum and ExKin
 * ids become null, and the per-axis drive id parameter is renamed. All regexes, parsers and other
 * per-axis ids are inherited from the 8.2 set.
 */
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
	[ExcludeFromAutomaticTest] // trivial + only changed ids
	public class MadaParameter83 : MadaParameter82
	{
		#region IMadaParameter members

		public override string TrafoDefA4FixId
		{
			get { return "MADA\\Trafo_DefA4Fix"; }
		}

		public override string TrafoDefA5LinkId
		{
			get { return "MADA\\Trafo_DefA5Link"; }
		}

		public override string TrafoETAx1Id
		{
			get { return "MADA\\Trafo_ET_ETAx1"; }
		}

		public override string TrafoETAx2Id
		{
			get { return "MADA\\Trafo_ET_ETAx2"; }
		}

		public override string TrafoETAx3Id
		{
			get { return "MADA\\Trafo_ET_ETAx3"; }
		}

		public override string TrafoExAxNumId
		{
			// Callers receive null instead of an id for this parameter in this layout.
			get { return null; }
		}

		public override string TrafoExKinId
		{
			get { return null; }
		}

		public override string GetMadaAxisDriveIdParamId(uint axisNumber)
		{
			// For example, axis 3 gives "MADA\Axis3_Interpolator_AxisNumber" instead of the 8.2
			// "_AxisId" form.
			return string.Format("MADA\\Axis{0}_Interpolator_AxisNumber", axisNumber);
		}

		#endregion
	}
}
