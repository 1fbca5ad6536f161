/*
 * Builds a tree of differences between an old and a new configuration, read through
 * IDifferenceInformation. Group nodes carry only a name, and leaf nodes carry old and new values
 * as strings. DiffType depends on which of the two values are present and whether they match.
 * AddMergeable and the IEnumerable overload of AddMergeableGroup call each other: they pair
 * IEcMergeable items by merge name, add groups for nested items and add leaves for plain values.
 * Once the tree is built, LocalizeStrings replaces resource-named labels with text from the DTM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EcDifferenceInformation : IDifferenceInformation
    {
        #region Local Properties

        private string EcNewValue { get; set; }
        private string EcOldValue { get; set; }
        private string Name { get; set; }
        private bool IsResourceName { get; set; }

        public List<EcDifferenceInformation> EcChildren { get; set; }

        #endregion

        #region IDifferenceInformation

        public IEnumerable<IDifferenceInformation> Children
        {
            // Hides every child whose state is Same, unless that child has children of its own. A
            // group has both values null, so it counts as Same and is shown only when it holds at
            // least one child.
            get { return EcChildren.Where(c => c.DiffType != DifferenceInformationType.Same || c.EcChildren.Count != 0).ToList<IDifferenceInformation>(); }
        }

        public DifferenceInformationType DiffType
        {
            get
            {
                if (EcNewValue == null && EcOldValue == null)
                    return DifferenceInformationType.Same;

                if (EcOldValue != null && EcNewValue == null)
                    return DifferenceInformationType.Removed;

                if (EcOldValue == null && EcNewValue != null)
                    return DifferenceInformationType.Added;

                // Both values are non-null here, and the "Name = value" strings are compared. Old
                // "1" and new "2" under name x give "x = 1" against "x = 2", so the result is
                // Modified.
                if (!NewValue.Equals(OldValue))
                    return DifferenceInformationType.Modified;

                return DifferenceInformationType.Same;
            }
        }

        public string NewValue
        {
            get
            {
                if (string.IsNullOrEmpty(EcNewValue))
                    return Name;

                return Name + " = " + EcNewValue;
            }
        }

        public string OldValue
        {
            get
            {
                if (string.IsNullOrEmpty(EcOldValue))
                    return Name;

                return Name + " = " + EcOldValue;
            }
        }

        #endregion

        public EcDifferenceInformation()
        {
            EcChildren = new List<EcDifferenceInformation>();
        }

        /// <summary>
        /// Adds a node without values and returns it so the caller can fill it. If it stays empty,
        /// its parent's Children leaves it out.
        /// </summary>
        public EcDifferenceInformation CreateGroup(string name, bool isResourceName)
        {
            var child = new EcDifferenceInformation { Name = name, IsResourceName = isResourceName };
            EcChildren.Add(child);
            return child;
        }

        public void Add(string name, bool isResourceName, object oldValue, object newValue)
        {
            EcDifferenceInformation child = new EcDifferenceInformation { Name = name, IsResourceName = isResourceName, EcOldValue = oldValue != null ? oldValue.ToString() : null, EcNewValue = newValue != null ? newValue.ToString() : null };
            // Drops a value at once when both string forms are equal, so only changed, added or
            // removed values enter the tree. Two nulls are still added but read as Same.
            if (child.EcOldValue != null && child.EcNewValue != null && child.EcOldValue.Equals(child.EcNewValue))
                return;

            EcChildren.Add(child);
        }

        public void AddMergeableGroup(string name, bool isResourceName, IEcMergeable oldValue, IEcMergeable newValue)
        {
            var childGroup = CreateGroup(name, isResourceName);
            childGroup.AddMergeable(oldValue, newValue);
        }

        public void AddMergeable(IEcMergeable oldValue, IEcMergeable newValue)
        {
            // When the merge values match, nothing is recorded and the children are not compared.
            if (!oldValue.GetMergeValue().Equals(newValue.GetMergeValue()))
            {
                IEnumerable oldChildren = oldValue.GetMergeChildren();
                IEnumerable newChildren = newValue.GetMergeChildren();
                // Items that have children on both sides become a group named after the old item.
                // Otherwise, as for EcMergeableString with its null children, a single leaf holds
                // both values.
                if (oldChildren != null && newChildren != null)
                    AddMergeableGroup(oldValue.GetMergeName(), oldValue.MergeIsResourcenName(), oldValue.GetMergeChildren(), newValue.GetMergeChildren());
                else
                    Add(oldValue.GetMergeName(), oldValue.MergeIsResourcenName(), oldValue.GetMergeValue(), newValue.GetMergeValue());
            }
        }

        public void AddMergeableGroup(string name, bool isResourceName, IEnumerable oldValue, IEnumerable newValue)
        {
            var childGroup = CreateGroup(name, isResourceName);
            // GetMergeName is called on every element below, so each element must implement
            // IEcMergeable.
            var oldVals = oldValue.Cast<object>().Select(value => value as IEcMergeable).ToList();
            var newVals = newValue.Cast<object>().Select(value => value as IEcMergeable).ToList();

            // Makes three passes over the lists. Old names missing from the new list become
            // Removed leaves, new names missing from the old list become Added leaves, and shared
            // names are compared recursively. For example, old {A, B} and new {B, C} give A
            // removed, C added and B compared. With duplicate names, only the first match is
            // paired.
            foreach (var oldVal in oldVals)
            {
                var newVal = newVals.FirstOrDefault(v => v.GetMergeName().Equals(oldVal.GetMergeName()));
                if (newVal == null)
                    childGroup.Add(oldVal.GetMergeName(), oldVal.MergeIsResourcenName(), oldVal.GetMergeValue(), null);
            }

            foreach (var newVal in newVals)
            {
                var oldVal = oldVals.FirstOrDefault(v => v.GetMergeName().Equals(newVal.GetMergeName()));
                if (oldVal == null)
                    childGroup.Add(newVal.GetMergeName(), newVal.MergeIsResourcenName(), null, newVal.GetMergeValue());
            }

            foreach (var oldVal in oldVals)
            {
                var newVal = newVals.FirstOrDefault(v => v.GetMergeName().Equals(oldVal.GetMergeName()));
                if (newVal != null)
                    childGroup.AddMergeable(oldVal, newVal);
            }
        }

        public void LocalizeStrings(IDtmBase dtm)
        {
            // Resetting the flag stops a second call from looking up a name that is already
            // localized.
            if (IsResourceName)
            {
                Name = dtm.GetLocalizedString(Name);
                IsResourceName = false;
            }

            foreach (EcDifferenceInformation child in EcChildren)
            {
                child.LocalizeStrings(dtm);
            }
        }
    }
}
