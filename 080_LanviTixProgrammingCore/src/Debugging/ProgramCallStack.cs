/*
 * Read-only list of program steps whose last entry is the current step, plus the step whose motion
 * is executing. An empty list gives a null current step.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.ProgrammingCore.Debugging
{
	internal class ProgramCallStack : IProgramCallStack
	{
		public ProgramCallStack(IList<IProgramStep> programSteps, IProgramStep motionStep)
		{
			this.programSteps = programSteps;
			
			var currentStep = programSteps.LastOrDefault();
			
			CurrentStep = currentStep;
			// A null motion step means the motion belongs to the current step, so both properties
			// then return the same object.
			MotionStep = motionStep ?? CurrentStep;
		}
		
		#region Private Fields

		private readonly IList<IProgramStep> programSteps;

		#endregion

		#region Implementation of IEnumerable

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		public IEnumerator<IProgramStep> GetEnumerator()
		{
			return programSteps.GetEnumerator();
		}

		#endregion

		#region Implementation of IReadOnlyCollection

		public int Count => programSteps.Count;

		#endregion

		#region Implementation of IReadOnlyList<IProgramStep>

		public IProgramStep this[int index] => programSteps[index];

		#endregion

		#region Implementation of IProgramCallStack

		public IProgramStep CurrentStep { get; }

		public IProgramStep MotionStep { get; }

		#endregion
	}
}
