/*
 * Immutable event data holding only the handle string of a parameter list, set once at
 * construction.
 */
using System;

namespace BelneVel.Common.KfdXml.ParameterLists
{
    public class ParameterListClosedEventArgs : EventArgs
    {
        public ParameterListClosedEventArgs(string handle)
        {
            this.Handle = handle;
        }

        public string Handle { get; }
    }
}
