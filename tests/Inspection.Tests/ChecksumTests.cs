using System;
using System.Text;
using BelneVel.Inspection.Checksum;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using Xunit;

namespace Inspection.Tests
{
    public class ChecksumTests
    {
        [Fact]
        public void Crc32OfBytesIsTheStandardCrc32()
        {
            Assert.Equal("CBF43926", new CrcGenerator(new Crc32Builder()).GenerateCrc32(Encoding.ASCII.GetBytes("123456789")));
        }

        [Fact]
        public void ChangedStepChangesThePlanChecksumButRenamingThePlanDoesNot()
        {
            var function = new InspectionFunction(Guid.NewGuid(), "CheckFiles", "Checks files", new Version(1, 1, 0), new Version(1, 0), SeverityType.Warning);
            var plan = new InspectionPlan(Guid.NewGuid(), "plan.xml", "Plan");
            var step = new InspectionStep(function, new MappedParameterFactory());
            plan.InspectionSteps.Add(step);

            string original = new ChecksumProvider().GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan));
            plan.Name = "Renamed";
            string renamed = new ChecksumProvider().GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan));
            step.InspectionStepConfiguration.SeverityType = SeverityType.Information;
            string changed = new ChecksumProvider().GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan));

            Assert.Matches("^[0-9A-F]{8}$", original);
            Assert.Equal(original, renamed);
            Assert.NotEqual(original, changed);
        }
    }
}
