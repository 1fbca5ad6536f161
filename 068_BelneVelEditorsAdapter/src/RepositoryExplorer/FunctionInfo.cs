/*
 * Pairs a function with a flag marking it as a duplicate. FunctionName reads through to the
 * function's Name, so Function must be set before it is read.
 */
using System.Diagnostics;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    [DebuggerDisplay("{FunctionName}, IsDuplicate={IsDuplicate}")]
    internal class FunctionInfo
    {
        public FunctionInfo(IKrlFunction function, bool isDuplicate = false)
        {
            this.Function = function;
            this.IsDuplicate = isDuplicate;
        }

        public string FunctionName => this.Function.Name;

        internal IKrlFunction Function { get; set; }

        internal bool IsDuplicate { get; set; }
    }
}
