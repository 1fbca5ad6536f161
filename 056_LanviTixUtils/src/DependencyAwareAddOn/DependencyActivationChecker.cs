/*
 * Decides whether an add-on may be switched on or off by comparing option package dependencies
 * with the active state of the add-ons resolved from the IoC container. Check sends activation
 * requests to CheckMeDependingOnOthers, which requires each supported dependency that has a known
 * add-on to be active. It sends deactivation requests to CheckOthersDependingOnMe, which requires
 * that no dependent add-on be active. A refusal is reported in a message box naming the blocking
 * add-ons. The constructor fills the three public properties, and they can be replaced afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using BelneVel.Contracts;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using LanviTix.Utils.Properties;
using TelveVo.UX.Shared;

namespace LanviTix.Utils.DependencyAwareAddOn
{
    public class DependencyActivationChecker
    {
        public DependencyActivationChecker()
        {
            var dependencyAwareAddOns = new List<IDependencyAwareAddOn>();
            var allInstances = IoC.GetAllInstances(typeof(IDependencyAwareAddOn));
            if (allInstances != null)
            {
                // The add-on list is captured once here; add-ons resolvable only later are not
                // seen unless DependencyAwareAddOns is reassigned.
                ForEachHelper.ForEach<object>(allInstances, addOn => dependencyAwareAddOns.Add(addOn as IDependencyAwareAddOn));
            }

            DependencyAwareAddOns = dependencyAwareAddOns;
            DependencyChecker = new DependencyChecker();
            OptionPackageAccess = BelneVel.DeploymentPackage.OptionPackage.OptionPackageAccess.Instance;
        }

        public IEnumerable<IDependencyAwareAddOn> DependencyAwareAddOns { get; set; }
        public IDependencyChecker DependencyChecker { get; set; }
        public IOptionPackageAccess OptionPackageAccess { get; set; }

        /// <summary>
        /// Returns true when the requested state change is allowed; newIsEnbaledValue selects the
        /// direction, true for activating and false for deactivating.
        /// </summary>
        public bool Check(IDependencyAwareAddOn myAddOn, bool newIsEnbaledValue)
        {
            bool value;

            if (newIsEnbaledValue)
            {
                try
                {
                    value = CheckMeDependingOnOthers(myAddOn, out var inactiveDependencies);

                    if (!value)
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format(Resources.CannotActivateAddOnText, string.Join(", ", inactiveDependencies)), string.Format(Resources.CannotActivateAddOnTitle, myAddOn.OptionPackageId), System.Windows.Forms.MessageBoxButtons.OK);
                    }
                }
                catch (ArgumentException)
                {
                    // The ArgumentException comes from CheckMeDependingOnOthers when the add-on's
                    // package is missing from the download directory; the user decides, and Yes
                    // allows activation anyway.
                    value = System.Windows.Forms.MessageBox.Show(string.Format(Resources.OptionPackageIdNotFoundContinueAnyway, myAddOn.OptionPackageId), string.Format(Resources.CannotActivateAddOnTitle, myAddOn.OptionPackageId), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes;
                }
            }
            else
            {
                value = CheckOthersDependingOnMe(myAddOn, out var activeDependencies);

                if (!value)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(Resources.CannotDeactivateAddOnText, string.Join(", ", activeDependencies)), string.Format(Resources.CannotDeactivateAddOnTitle, myAddOn.OptionPackageId), System.Windows.Forms.MessageBoxButtons.OK);
                }
            }

            return value;
        }

        public bool CheckMeDependingOnOthers(IDependencyAwareAddOn myAddOn, out List<string> inactiveDependencies)
        {
            inactiveDependencies = new List<string>();
            var ret = true;

            // Matches package Name against the add-on's OptionPackageId and takes the first hit; a
            // missing package is signalled by the exception below rather than by a false result.
            var myOptionPackage = OptionPackageAccess.GetOptionPackages(RepositoryLocation.WorkVisualDownloadDirectory).Where(optionPackage => optionPackage.Name == myAddOn.OptionPackageId).FirstOrDefault();
            if (myOptionPackage == null)
            {
                throw new ArgumentException("OptionPackageId = " + myAddOn.OptionPackageId + " was not found in option packages.", nameof(myAddOn));
            }
            foreach (var dependency in myOptionPackage.OptionData.Dependencies)
            {
                // Dependencies without a supported version are skipped, and so are dependencies
                // without a registered add-on. Example: A (supported, add-on inactive) and B
                // (supported, no add-on) give false with inactiveDependencies = [A].
                if (dependency.Versions.Where(version => version.IsSupported).Any())
                {
                    var dependencyAddOn = DependencyAwareAddOns.ToList().Where(addOn => addOn.OptionPackageId == dependency.Identifier).FirstOrDefault();
                    if (dependencyAddOn != null && dependencyAddOn.AddOnIsActive == false)
                    {
                        ret = false;
                        inactiveDependencies.Add(dependencyAddOn.OptionPackageId);
                    }
                }
            }

            return ret;
        }

        public bool CheckOthersDependingOnMe(IDependencyAwareAddOn myAddOn, out List<string> activeDependencies)
        {
            activeDependencies = new List<string>();
            var ret = true;

            // DependencyChecker supplies the packages that depend on this one; each of them with
            // an active registered add-on blocks deactivation, and all of them are listed.
            foreach (var dependentChildOption in DependencyChecker.GetDependentChildOptions(myAddOn.OptionPackageId, OptionPackageAccess.GetOptionPackages(RepositoryLocation.WorkVisualDownloadDirectory)))
            {
                var dependencyAddOn = DependencyAwareAddOns.ToList().Where(addOn => addOn.OptionPackageId == dependentChildOption.Name).FirstOrDefault();
                if (dependencyAddOn != null)
                {
                    if (dependencyAddOn.AddOnIsActive)
                    {
                        ret = false;
                        activeDependencies.Add(dependencyAddOn.OptionPackageId);
                    }
                }
            }

            return ret;
        }
    }
}
