/*
 * Base for view models that edit one named domain object through a list of parameter view models.
 * UpdateParameters drops parameters that became invisible and adds newly built ones whose owner is
 * not yet listed. Every added parameter is subscribed to OnParameterIsDirtyChanged, which keeps a
 * cached dirty state and re-raises IsDirtyChanged. Save writes only the dirty parameters inside
 * one OsTrans on the domain object. AddDriveParameters recursively appends a drive's parameters
 * and its slave drives' parameters under numbered drive group names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using System.Text;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil.Windows;
#pragma warning disable 659

#pragma warning disable 660

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// T must be a class that is an INamedDomainObject; the edited object is fixed at construction.
    /// </summary>
    public abstract class DomainObjectViewModel<T> : DomainObjectViewModelBase where T : class, INamedDomainObject
    {
        /// <summary>
        /// Holds the aggregate IsDirty value from the last time a parameter's dirty change was
        /// found to differ from it.
        /// </summary>
        private bool lastKnownDirtyState;

        protected DomainObjectViewModel([NotNull] T domainObject, IServiceProvider serviceProvider,
            [NotNull] Func<string, string> resolveResource,
            LockCondition canParameterEditCondition)
            : base(serviceProvider, resolveResource, canParameterEditCondition)
        {
            // A null domain object is rejected here, so DomainObject is never null afterwards.
            if (domainObject == null)
                throw new ArgumentNullException("domainObject");
            DomainObject = domainObject;
        }

        public T DomainObject { get; private set; }

        public override bool IsDirty
        {
            // True as soon as any parameter is dirty; with an empty list this is false.
            get { return Parameters.Any(p => p.IsDirty); }
        }

        public override void Save()
        {
            // All parameter saves share one OsTrans on the domain object, and EndUpdate is called
            // only after every dirty parameter has been saved.
            using (var transaction = new OsTrans(DomainObject))
            {
                foreach (PropertyViewModel parameter in Parameters)
                {
                    if (parameter.IsDirty)
                    {
                        parameter.Save();
                    }
                }
                transaction.EndUpdate();
            }
        }

        /// <summary>
        ///     Updates the view models parameter's list.
        /// </summary>
        /// <remarks>
        ///     If a parameter is not visible anymore it is removed from the parameter's list.
        /// </remarks>
        public override void UpdateParameters()
        {
            // Builds a fresh set of parameter view models from the domain object, materialised
            // once so it is not rebuilt on each pass.
            var parameters = GetParameters().ToList();

            // remove invisible parameters from list
            Parameters.Where(p => !p.IsVisible).ToList().ForEach(p => Parameters.Remove(p));

            // Parameters are matched by PropertyOwner.Equals, so a listed parameter keeps its
            // instance and a freshly built duplicate is dropped without being subscribed.
            foreach (var parameterViewModel in parameters)
            {
                // Copies the loop variable into a local that the lambda below captures.
                var parameterViewModel1 = parameterViewModel;
                var alreadyExists = Parameters.Any(p => p.PropertyOwner.Equals(parameterViewModel1.PropertyOwner));

                if (!alreadyExists)
                {
                    parameterViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
                    Parameters.Add(parameterViewModel);
                }
            }

            // The group filter is rebuilt from the groups of every listed parameter, and the same
            // name can repeat when several parameters share a group.
            IEnumerable<string> groupNames = Parameters.Select(p => p.Group);
            GroupsFilter.Update(groupNames);

            // Refreshes the view so that removed, added and regrouped entries show up.
            CollectionView.Refresh();
        }

        /// <summary>
        /// Unsubscribes from every parameter before clearing the list, so parameters that live on
        /// no longer call back into this view model.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (PropertyViewModel parameter in Parameters)
                {
                    parameter.IsDirtyChanged -= OnParameterIsDirtyChanged;
                }

                Parameters.Clear();
            }
        }

        /// <summary>
        /// Starts from the domain object's PropertiesRoot.
        /// </summary>
        protected IEnumerable<PropertyViewModel> GetParameters()
        {
            return GetParameters(DomainObject.PropertiesRoot);
        }

        /// <summary>
        /// Compares the sender's dirty flag with the cached aggregate. With nothing dirty (cache
        /// false), the first parameter turning dirty gives true != false, so the cache becomes true
        /// and the event fires. A second parameter turning dirty then matches the cache, and
        /// nothing is raised.
        /// </summary>
        protected void OnParameterIsDirtyChanged(object sender, EventArgs e)
        {
            var parameter = (ICanSave) sender;
            if (parameter.IsDirty != lastKnownDirtyState)
            {
                lastKnownDirtyState = IsDirty;
                RaiseIsDirtyChanged();
            }
        }

        /// <summary>
        /// Adds the drive's parameters and then, depth first, those of each slave drive. Each slave
        /// takes the next drive number, and the method returns the last number used. Example: drive
        /// 1 with two slaves that have no slaves of their own gets " (Master)". The slaves become
        /// drives 2 and 3 with the suffix " (SlaveOf Drive 1)", after resource resolution, and the
        /// method returns 3.
        /// </summary>
        protected int AddDriveParameters(string parentName, string masterName, IDrive driveToAdd, int driveNumber)
        {
            string noMaster;
            // Only a drive numbered below 2 can be labelled master, and only when it has slaves.
            // Any higher number is labelled a slave of masterName, even if it has slaves of its
            // own.
            if (driveNumber < 2)
            {
                // We don't know if we are already the master of another drive hanging somewhere below the current drive (addition of drives is not a recursive process)
                if (driveToAdd.SlaveDrives.Count > 0)
                {
                    noMaster = " (Master)";
                }
                else
                {
                    noMaster = string.Empty;
                }
            }
            else
            {
                noMaster = string.Format(" ({0} {1})", ResolveResource("SlaveOf"), masterName);
            }

            // Builds "parent - Drive n suffix", or leaves out the parent part when parentName is
            // null or whitespace.
            StringBuilder testNewGroupKey = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(parentName))
            {
                testNewGroupKey.Append(parentName + " - ");
            }

            testNewGroupKey.Append(string.Format("{0} {1} {2}", ResolveResource("Drive"), driveNumber, noMaster));
            var newGroupKey = testNewGroupKey.ToString();

            foreach (var drivePvm in GetParameters(driveToAdd))
            {
                // Only the acceleration and axis groups are moved under the drive's group key;
                // other parameters keep their own group.
                if (drivePvm.GroupKey == "AccelerationParameters" || drivePvm.GroupKey == "AxisParameters")
                {
                    drivePvm.GroupKey = newGroupKey;
                }

                // Unlike UpdateParameters, no check for an existing owner is made here, so calling
                // this twice for one drive lists its parameters twice.
                drivePvm.IsDirtyChanged += OnParameterIsDirtyChanged;
                Parameters.Add(drivePvm);
            }

            // Children are labelled as slaves of this drive, not of the drive that called this
            // one.
            masterName = string.Format("{0} {1}", ResolveResource("Drive"), driveNumber);

            foreach (var subDrive in driveToAdd.SlaveDrives)
            {
                driveNumber++;
                driveNumber = AddDriveParameters(parentName, masterName, subDrive, driveNumber);
            }

            return driveNumber;
        }
    }
}
