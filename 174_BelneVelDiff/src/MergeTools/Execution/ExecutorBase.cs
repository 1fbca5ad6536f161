/*
 * Raises a file-merge-finished event so that each subscriber runs on its own. InvokeSafe walks the
 * invocation list and calls every handler in turn. Any exception a handler throws is logged
 * through DebugLogger, and the loop carries on with the next handler.
 */
using System;

using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.MergeTools.DataContracts;

namespace BelneVel.Diff.MergeTools.Execution
{
    public abstract class ExecutorBase
    {
        public event EventHandler<FileProcessFinishedEventArgs> FileMergeFinished;

        public void RaiseFileMergeFinished(object sender, FileProcessFinishedEventArgs e)
        {
            if (FileMergeFinished != null)
            {
                InvokeSafe(FileMergeFinished, e);
            }
        }

        private static void InvokeSafe<T>(EventHandler<T> handler, T e, Func<T, bool> cancelFunc = null)
            where T : EventArgs
        {
            if (handler == null)
            {
                return;
            }

            foreach (var @delegate in handler.GetInvocationList())
            {
                try
                {
                    // Each handler is called with a null sender and the event arguments.
                    @delegate.DynamicInvoke(new object[] { null, e });

                    // An optional cancelFunc can stop the loop after a handler.
                    // RaiseFileMergeFinished passes none, so all subscribed handlers run.
                    if (cancelFunc != null && cancelFunc(e))
                    {
                        break;
                    }
                }
                catch (Exception exp)
                {
                    DebugLogger.WriteError(exp);
                }
            }
        }
    }
}
