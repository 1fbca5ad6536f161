/*
 * Exposes a program editor's context, its WPF root visual and its active flag.
 */
using System.Windows;

namespace LanviTix.Programming.Editor
{
	public interface ILandaliaProgramEditor
	{
		IProgramEditorContext Context { get; }
		UIElement MainVisual { get; }
		bool IsActive { get; }
	}
}
