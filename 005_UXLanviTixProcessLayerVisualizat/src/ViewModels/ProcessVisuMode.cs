/*
 * Three independent flags for the all, none and selected modes; nothing here keeps them exclusive.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.ViewModels
{
	public struct ProcessVisuMode
	{
		public bool All { get; set; }

		public bool None { get; set; }

		public bool Selected { get; set; }
	}
}
