/*
 * Immutable event data carrying one string, a parameter list handle, set once by the constructor.
 */
using System;

namespace BelneVel.Common.KfdXml.Model
{
    public class RequestParameterListEventArgs : EventArgs
    {
        public RequestParameterListEventArgs(string paramListHandle)
        {
            this.ParamListHandle = paramListHandle;
        }

        public string ParamListHandle { get; }
    }
}
