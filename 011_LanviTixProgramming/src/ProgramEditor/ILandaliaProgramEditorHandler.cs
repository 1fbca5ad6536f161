/*
 * Looks up the program editor belonging to a simulation component.
 */
using Create3D = TelveVo.Create3D;

namespace LanviTix.Programming.ProgramEditor
{
	public interface ILandaliaProgramEditorHandler
	{
		Editor.ILandaliaProgramEditor GetLandaliaProgramEditor(Create3D.ISimComponent component);
	}
}
