/*
 * Process sequence action model that adds no state; copying the original is left entirely to the
 * base class.
 */
using System;

namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
	public class Action : ProcessSequenceElementWithParameters, IAction
	{
		#region PUBLIC API

		public Action
			(IAction origAction, Boolean copyRecursively) :
			base(origAction, copyRecursively)
		{
		}

		public Action
			()
		{
		}

		#endregion PUBLIC API
	}
}
