using System.Collections.Generic;
using System.Windows.Media;

using TelveVo.Create3D;
using Color = System.Windows.Media.Color;

namespace UX.LanviTix.ProcessLayer.Shared.Interfaces
{
	/// <summary>
	/// Interface to fulfill the translation description of the PathColorConfiguraion.
	/// </summary>
	public interface IPathColorDescription
	{
		/// <summary>
		/// Maps described keys to their display colours.
		/// </summary>
		IDictionary<object, Color> Colors { get; }
	}
}
