/*
 * Checks how PropertyChangedNotifier raises PropertyChanged for properties marked with
 * PropertyDependsOn. A helper attaches a collecting handler, fires one change and returns the
 * property names in the order they were raised. With UsesAutoNotify on the class, one change is
 * expected to spread to every property that depends on it. Without that attribute, only the fired
 * name arrives.
 */
using System.Collections.Generic;
using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;
using Xunit;

namespace Common.Tests
{
    public class PropertyChangedNotifierTests
    {
        [UsesAutoNotify]
        private class AutoNotifying : PropertyChangedNotifier
        {
            public int Speed { get; set; }

            [PropertyDependsOn("Speed")]
            public string SpeedText => Speed + " mm/s";

            [PropertyDependsOn("SpeedText", "Speed")]
            public bool IsFast => Speed > 100;
        }

        private class NotAutoNotifying : PropertyChangedNotifier
        {
            public int Speed { get; set; }

            [PropertyDependsOn("Speed")]
            public string SpeedText => Speed + " mm/s";
        }

        /// <summary>
        /// The handler is attached before fire runs, so the list holds exactly the names raised
        /// during that one call.
        /// </summary>
        private static List<string> Raised(PropertyChangedNotifier notifier, System.Action fire)
        {
            var names = new List<string>();
            notifier.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            fire();
            return names;
        }

        [Fact]
        public void DependentPropertiesAreNotifiedOnlyWithAutoNotify()
        {
            var auto = new AutoNotifying();
            // The fired name comes first, then its dependants. IsFast depends on both Speed and
            // SpeedText, yet it is expected only once.
            Assert.Equal(new[] { "Speed", "SpeedText", "IsFast" }, Raised(auto, () => auto.FirePropertyChanged(() => auto.Speed)));
            var other = new AutoNotifying();
            // Firing SpeedText reaches IsFast, which names SpeedText, but not Speed: notifications
            // flow only from a property to the properties that list it.
            Assert.Equal(new[] { "SpeedText", "IsFast" }, Raised(other, () => other.FirePropertyChanged("SpeedText")));

            var plain = new NotAutoNotifying();
            Assert.Equal(new[] { "Speed" }, Raised(plain, () => plain.FirePropertyChanged("Speed")));
        }
    }
}
