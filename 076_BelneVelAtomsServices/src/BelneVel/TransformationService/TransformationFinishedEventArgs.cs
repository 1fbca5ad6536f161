/*
 * Event data that hands the TransformationResult of a finished transformation to handlers; the
 * result is fixed at construction.
 */
using System;

namespace BelneVel.TransformationService
{
    public class TransformationFinishedEventArgs : EventArgs
    {
        public TransformationFinishedEventArgs(TransformationResult result)
        {
            Result = result;
        }

        public TransformationResult Result { get; private set; }
    }
}
