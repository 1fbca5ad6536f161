/*
 * Names one service resource and holds its list of ServiceOperation items; nothing is validated
 * and both members start null.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Model
{
    public class ServiceResource
    {
        public String Name
        {
            get;
            set;
        }

        public IList<ServiceOperation> Operations
        {
            get;
            set;
        }
    }
}
