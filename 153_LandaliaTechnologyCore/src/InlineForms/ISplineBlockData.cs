using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.InlineForms
{
	/// <summary>
	/// Defines an interface for block data.
	/// </summary>
	public interface ISplineBlockData
	{
		/// <summary>
		/// Gets the spline block.
		/// </summary>
		/// <value>The spline block.</value>
		IKrlSplineBlock SplineBlock { get; }

		/// <summary>
		/// Gets the inline form of the spline block.
		/// </summary>
		/// <value>The inline form.</value>
		ISplineBlockInlineForm InlineForm { get; }

		/// <summary>
		/// Gets the block begin data contract.
		/// </summary>
		/// <value>The block begin data.</value>
		BelneVel.Krl2.DataModel.IKrlFDat FrameData { get; }
	}
}
