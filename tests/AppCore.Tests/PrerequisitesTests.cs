/*
 * Exercises GenericPrerequisitesCheck through a subclass that returns a settable list of fake
 * prerequisites. Check reports each fake's Fulfilled flag. Solve counts its calls and makes the
 * fake fulfilled, so the counts show which prerequisites the install step touched.
 */
using System.Collections.Generic;
using BelneVel.AFApplicationCore.Prerequisites;
using Xunit;

namespace AppCore.Tests
{
    public class PrerequisitesTests
    {
        private class Prerequisite : IPrerequisite
        {
            public bool Fulfilled { get; set; }

            public int Solved { get; private set; }

            public PrerequisiteCheckResult Check() => new PrerequisiteCheckResult(Fulfilled, "missing");

            public void Solve()
            {
                Solved++;
                Fulfilled = true;
            }
        }

        private class Check : GenericPrerequisitesCheck
        {
            public List<IPrerequisite> Prerequisites { get; } = new List<IPrerequisite>();

            public override IEnumerable<IPrerequisite> GetPrerequisites() => Prerequisites;
        }

        [Fact]
        public void ProgramStartsWhenAllPrerequisitesAreFulfilled()
        {
            var check = new Check();
            check.Prerequisites.Add(new Prerequisite { Fulfilled = true });

            Assert.True(check.EnsureFulfilledPrerequisites());
            // The program's static PrerequisitesCheck entry point also reports success in the test
            // environment.
            Assert.True(PrerequisitesCheck.EnsureFulfilledPrerequisites());
        }

        [Fact]
        public void InstallSolvesOnlyTheUnfulfilledPrerequisites()
        {
            var fulfilled = new Prerequisite { Fulfilled = true };
            var missing = new Prerequisite();
            var check = new Check();
            check.Prerequisites.Add(fulfilled);
            check.Prerequisites.Add(missing);

            check.InstallPrerequisites();

            Assert.Equal(0, fulfilled.Solved);
            // Install called Solve once on the unfulfilled prerequisite and never on the fulfilled
            // one.
            Assert.Equal(1, missing.Solved);
        }
    }
}
