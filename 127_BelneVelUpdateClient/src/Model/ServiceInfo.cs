/*
 * Mutable description of a service: product name, product version, a separate Version and a list
 * of ServiceResource entries, all of which stay null until assigned.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Model
{
    public class ServiceInfo
    {
        public String ProductName
        {
            get;
            set;
        }

        public Version ProductVersion
        {
            get;
            set;
        }

        public Version Version
        {
            get;
            set;
        }

        public IList<ServiceResource> Resources
        {
            get;
            set;
        }
    }
}
