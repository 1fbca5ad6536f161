/*
 * Shows a semaphore in the property grid: a renamable name checked against KRL string rules, an
 * editable sequence number, the master controller's name, and one read-only Controllers row per
 * entry in the priority list. All those rows share the Getter method and differ only by their
 * numeric tag.
 */
using System;
using System.ComponentModel;
using BelneVel.Atoms.Device;
using Properties = BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class SemaphoreWrapper : NamedDomainObjectTypeDescriptorWrapper<ISemaphore>
    {
        public SemaphoreWrapper(ISemaphore originalObject) : base(originalObject)
        {
        }

        public override string DisplayName
        {
            set
            {
                // KrlStringValidation throws on an invalid name before the space check runs, so
                // base.DisplayName is reached only by names that pass both tests.
                KrlStringValidation.ValidateAndThrowException(typeof(object), value, 1, 24);
                if (value.Contains(" ")) throw new Exception(Properties.Resources.ContainsSpaces);
                base.DisplayName = value;
            }
        }

        [Category("Details")]
        [Description("Sequence check number for prophylactic prevention of deadlocks.")]
        public int SequenceNumber
        {
            get => OriginalObject.SequenceNumber;
            set
            {
                // WVPropertyGridStatics.Changes is set to true only while the sequence number is
                // being assigned.
                WVPropertyGridStatics.Changes = true;
                OriginalObject.SequenceNumber = value;
                WVPropertyGridStatics.Changes = false;
            }
        }

        /// <summary>
        /// The name is read from the current master's DisplayName on every access.
        /// </summary>
        [Category("Details")]
        [Description("The master device controller of the semaphore")]
        [ReadOnly(true)]
        public string Master => OriginalObject.Master.DisplayName;

        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // Each entry's tag is its 1-based number, which Getter maps to PriorityList[tag - 1].
            // With three list items this adds Controller 1 to Controller 3.
            for (var i = 1; i <= OriginalObject.PriorityList.Count; i++)
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, i, Getter, string.Format("Controller {0}", i), "Controllers", String.Empty));
            }
        }

        private string Getter(object owner, object tag)
        {
            // owner is unused here; tag is the boxed int tag.
            return OriginalObject.PriorityList[(int)tag - 1].DisplayName;
        }
    }
}
