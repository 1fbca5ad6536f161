/*
 * Process sequence condition model that adds no state of its own; copying the original is left
 * entirely to the base class.
 */
using System;

namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
	public class Condition : ProcessSequenceElementWithParameters, ICondition
	{
		#region PUBLIC API

		public Condition
			(ICondition origCondition, Boolean copyRecursively) :
			base(origCondition, copyRecursively)
		{
		}

		public Condition
			()
		{
		}

		#endregion PUBLIC API
	}
}
