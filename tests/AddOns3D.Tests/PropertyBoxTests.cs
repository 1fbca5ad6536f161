/*
 * Checks the default property resolver and the descriptors it returns. A Tool provides a settable
 * Speed and a read-only Serial, and its PropertyTranslator attribute names ToolTranslator. That
 * translator renames and groups Speed and hides everything else. Writing a descriptor's Value goes
 * through the provider's setter and raises one change notification. A separate test checks that a
 * chained unit does not overwrite a lock condition.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanviTix.Properties;
using LanviTix.Properties.Resolvers;
using LanviTix.Utils.LockConditions;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 205's property box as the host's property panel gets it: the default resolver turns a
    /// selected object into a box of descriptors, translated by the object's translator; edits go
    /// back to the object.
    /// </summary>
    public class PropertyBoxTests
    {
        [Fact]
        public void SelectedObjectBecomesTranslatedPropertyBoxWhoseEditsReachTheObject()
        {
            var tool = new Tool { Speed = 10 };
            // The resolver must accept the object before GetProperties is asked for a box.
            Assert.True(DefaultPropertyResolver.Instance.CanHandle(tool));

            // The box is disposable, so it is used only inside the using block.
            using (IPropertyBox box = DefaultPropertyResolver.Instance.GetProperties(tool))
            {
                List<IPropertyDescriptor> properties = box.GetProperties().ToList();

                // The lookup uses Name, which the translation keeps, while DisplayName and Group
                // come from the translator.
                IPropertyDescriptor speed = properties.Single(p => p.Name == "Speed");
                Assert.Equal("Velocity", speed.DisplayName);
                Assert.Equal("Motion", speed.Group);
                Assert.True(speed.IsVisible);
                // Serial stays in the list but is invisible, because the translator marks it
                // IsHidden.
                Assert.False(properties.Single(p => p.Name == "Serial").IsVisible);

                var changed = new List<string>();
                ((INotifyPropertyChanged)speed).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
                // This assignment runs the setter lambda from GetProperties, which is how the new
                // value reaches tool.Speed.
                speed.Value = 25;

                Assert.Equal(25, tool.Speed);
                // A single notification named "Value" is expected, not one per changed field.
                Assert.Equal(new[] { "Value" }, changed);
            }
        }

        [Fact]
        public void LockConditionIsReadFromItsOwnEntryNotFromTheUnit()
        {
            var lockCondition = new LockCondition(_ => true, "Locked while running");
            // The unit is set before the lock condition, so each sits in its own entry and
            // GetLockCondition must not return the unit.
            IPropertyDescriptor speed = PropertySetup.For("Speed", 5.0).SetUnit("mm/s").WithLockCondition(lockCondition);

            Assert.Equal(lockCondition.ToString(), speed.GetLockCondition());
        }

        /// <summary>
        /// The resolver finds the translator through this attribute on the provider's type.
        /// </summary>
        [PropertyTranslator(typeof(ToolTranslator))]
        private sealed class Tool : IPropertyProvider
        {
            public int Speed { get; set; }

            public IEnumerable<IPropertyDescriptor> GetProperties()
            {
                yield return PropertySetup.For<int>(nameof(this.Speed), () => this.Speed, v => this.Speed = v);
                // With only a getter given, Serial has no way to write a value back.
                yield return PropertySetup.For<string>("Serial", () => "T-1");
            }
        }

        private sealed class ToolTranslator : IPropertyTranslator
        {
            /// <summary>
            /// Speed gets a display name, a group and a third "Tool" argument. Any other property
            /// keeps its own name and is hidden.
            /// </summary>
            public PropertyTranslation GetPropertyTranslation(IPropertyDescriptor property, object propertyOwner)
            {
                return property.Name == "Speed"
                    ? new PropertyTranslation("Velocity", "Motion", "Tool")
                    : new PropertyTranslation(property.Name) { IsHidden = true };
            }
        }
    }
}
