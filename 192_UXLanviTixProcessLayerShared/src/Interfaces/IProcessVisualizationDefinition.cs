namespace UX.LanviTix.ProcessLayer.Shared.Interfaces
{
	/// <summary>
	/// A process visualisation (e.g. arc on/off) offered in the visualisation panel and drawn on the motion
	/// statements it can handle; the MEF contract under which the definitions are exported.
	/// </summary>
	public interface IProcessVisualizationDefinition : IMotionVisualizationDefinition
	{
	}
}
