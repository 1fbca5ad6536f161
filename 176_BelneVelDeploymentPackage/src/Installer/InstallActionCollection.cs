/*
 * List of install actions owned by one parent action. Add links each item to that owner, raising
 * Adding before the ownership check and Added once the item is stored. An item that already
 * belongs to another parent is rejected, but only after Adding has fired.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.Installer
{
    public class InstallActionCollection : List<InstallAction>
    {
        private readonly InstallAction owner;

        public InstallActionCollection(InstallAction owner)
        {
            this.owner = owner;
        }

        public event EventHandler<InstallActionEventArgs> Added;
        public event EventHandler<InstallActionEventArgs> Adding;

        /// <summary>
        /// Declared with new, not as an override, so adding through a List or IList reference,
        /// AddRange or Insert bypasses the check and the events.
        /// </summary>
        public new void Add(InstallAction item)
        {
            Adding?.Invoke(this, new InstallActionEventArgs(item));
            if ((item.Parent != null) && (owner != item.Parent))
            {
                throw new ArgumentException("The InstallAction has already a parent");
            }

            item.Parent = owner;

            base.Add(item);
            Added?.Invoke(this, new InstallActionEventArgs(item));
        }
    }
}
