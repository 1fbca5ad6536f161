using System.ComponentModel;
using Moq;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 013's approach and depart scopes of a path, which keep their pattern's segment speeds in step with the speeds
    /// of their motion statements.
    /// </summary>
    public class ApproachDepartStatementTests
    {
        /// <summary>
        /// A speed change of a motion statement that is no longer in the scope (its handler still attached) leaves
        /// the pattern as it is.
        /// </summary>
        [Fact]
        public void SpeedOfAStatementNoLongerInTheScopeIsIgnored()
        {
            var speed = Mock.Of<IProperty>(p => p.Container == new DepartStatement());
            var changed = new PropertyChangedEventArgs("Value");

            var depart = new Depart { Pattern = new ApproachDepartPattern { new ApproachDepartPatternSegment { Velocity = 0.5 } } };
            depart.SpeedChanged(speed, changed);
            Assert.Equal(0.5, depart.Pattern[0].Velocity);

            var approach = new Approach { Pattern = new ApproachDepartPattern { new ApproachDepartPatternSegment { Velocity = 0.5 } } };
            approach.SpeedChanged(speed, changed);
            Assert.Equal(0.5, approach.Pattern[0].Velocity);
        }

        private class Depart : DepartStatement
        {
            public void SpeedChanged(object sender, PropertyChangedEventArgs e) => this.StatementSpeedChanged(sender, e);
        }

        private class Approach : ApproachStatement
        {
            public void SpeedChanged(object sender, PropertyChangedEventArgs e) => this.StatementSpeedChanged(sender, e);
        }
    }
}
