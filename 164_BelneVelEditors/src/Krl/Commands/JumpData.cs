/*
 * Context handed from GetJumpData to a jump provider; GetJumpData fills the word, caret node,
 * file, module and environment, but not KrlEditor.
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Commands
{
	public class JumpData
	{
		public IKrlNode CurrentNode
		{
			get;
			set;
		}

		public IEditorEnvironment Environment
		{
			get;
			set;
		}

		public string Identifier
		{
			get;
			set;
		}

		public KrlEditor KrlEditor
		{
			get;
			set;
		}

		public IKrlFile KrlFile
		{
			get;
			set;
		}

		public IKrlModule Module
		{
			get;
			set;
		}
	}
}
