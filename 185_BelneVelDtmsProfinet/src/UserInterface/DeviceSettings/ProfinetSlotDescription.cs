/*
 * Makes slot descriptions build Profinet types through two factory overrides that the base calls:
 * sub-slots are cloned with this slot as parent, and property descriptors add the parameter's text
 * id to the property grid description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

namespace BelneVel.Dtms.Profinet.UserInterface.DeviceSettings
{
    internal class ProfinetSlotDescription : SlotDescription
    {
        public ProfinetSlotDescription(object parent, IEnumerable<string> pluggableModuleIds, bool isFixed = false) : base(parent, pluggableModuleIds, isFixed)
        {
        }

        public ProfinetSlotDescription(object parent, uint index, string displayName, IEnumerable<string> pluggableModuleIds, bool isFixed = false) : base(parent, index, displayName, pluggableModuleIds, isFixed)
        {
        }

        protected override SlotPropertyDescriptor CreateSlotPropertyDescriptor(int categoryIndex, int index)
        {
            return new ProfinetSlotPropertyDescriptor(this, categoryIndex, index);
        }

        protected override SlotDescription CreateSlotDescription(SlotDescription moduleSubSlot)
        {
            // Parameters and Module are shared by reference, but Values gets new outer and inner
            // arrays, so editing the clone's values leaves the source sub-slot unchanged; a null
            // Values or a null inner array stays null.
            return new ProfinetSlotDescription(this, moduleSubSlot.Index, moduleSubSlot.DisplayName,
                moduleSubSlot.PluggableModuleIds, moduleSubSlot.Fixed)
            {
                Description = moduleSubSlot.Description,
                Parameters = moduleSubSlot.Parameters,
                Module = moduleSubSlot.Module,
                // We need to copy the value.
                Values = moduleSubSlot.Values?.Select(v => v?.ToArray()).ToArray(),
                ParameterizationDisallowed = moduleSubSlot.ParameterizationDisallowed
            };
        }

        /// <summary>
        /// Provides an "advanced" slot property descriptor for the property grid to show a description for a parameter.
        /// </summary>
        private class ProfinetSlotPropertyDescriptor : SlotPropertyDescriptor
        {
            public ProfinetSlotPropertyDescriptor(SlotDescription slotDescription, int categoryIndex, int parameterIndex) : base(slotDescription, categoryIndex, parameterIndex)
            {
            }

            public override string Description
            {
                get
                {
                    // The parameter is looked up in the owning slot by category index, then
                    // parameter index; a tag that is missing or not a ParameterReference gives
                    // null here.
                    ParameterReference tag = slotDescription.Parameters[categoryIndex].Parameters[parameterIndex].Tag as ParameterReference;

                    // Without a usable text id only the display name is shown; for example,
                    // display name Gain with text id T1 gives Gain, a line break, then T1.
                    if (tag != null && !string.IsNullOrEmpty(tag.Reference.TextId))
                    {
                        return $"{DisplayName}{Environment.NewLine}{tag.Reference.TextId}";
                    }
                    else
                    {
                        return DisplayName;
                    }
                }
            }
        }
    }
}
