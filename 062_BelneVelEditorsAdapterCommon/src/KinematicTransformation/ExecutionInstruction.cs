/*
 * Result of a CanTransform check: execution flags plus optional warning and error text.
 */
namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    public struct ExecutionInstruction
    {
		public ExecutionInstruction(ExecutionFlags flags)
			: this() 
		{ 
			this.Execution = flags;
		}

        public string Warning { get; set; }

        public string Error { get; set; }

		public ExecutionFlags Execution { get; set; }
    }
}
