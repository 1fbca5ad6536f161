/*
 * A tool or undefined-tool entry of the model; CustomDatFileGenerator skips tools marked
 * IsExternalTool.
 */
using System.Diagnostics;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
	[DebuggerDisplay("Name={Name}, Index={Index}, IsExternalTool={IsExternalTool}")]
	public class Tool : FrameObject
	{
		#region Fields

		/// <summary>
		/// Shared instance with an empty Name and a default Frame.
		/// </summary>
		private static readonly Tool empty = new Tool { Name = string.Empty, Frame = default(Frame) };

		#endregion

		#region Constructors and Destructors

		public Tool()
		{
		}

		#endregion

		#region Public Properties

		public static Tool Empty => empty;

		public bool IsExternalTool { get; set; }

		#endregion
	}
}
