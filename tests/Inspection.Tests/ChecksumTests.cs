/*
 * Tests checksums. The CRC generator must give the standard CRC-32 of bytes. The plan checksum,
 * built from a configuration made by InspectionPlanProvider, must ignore the plan's name but
 * change with a step's severity. Generating it must not overwrite a checksum already stored in the
 * configuration, and must give the same value twice. Both config-dat provider versions must give a
 * different tool-base checksum when the tool's name changes.
 */
using System;
using System.Text;
using BelneVel.Inspection.Checksum;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;
using BelneVel.Krl.CodeGeneration;
using Xunit;

namespace Inspection.Tests
{
    public class ChecksumTests
    {
        [Fact]
        public void Crc32OfBytesIsTheStandardCrc32()
        {
            // "123456789" is the usual CRC-32 check input, and CBF43926 is its result in uppercase
            // hex.
            Assert.Equal("CBF43926", new CrcGenerator(new Crc32Builder()).GenerateCrc32(Encoding.ASCII.GetBytes("123456789")));
        }

        [Fact]
        public void ChangedStepChangesThePlanChecksumButRenamingThePlanDoesNot()
        {
            var function = new InspectionFunction(Guid.NewGuid(), "CheckFiles", "Checks files", new Version(1, 1, 0), new Version(1, 0), SeverityType.Warning);
            var plan = new InspectionPlan(Guid.NewGuid(), "plan.xml", "Plan");
            var step = new InspectionStep(function, new MappedParameterFactory());
            plan.InspectionSteps.Add(step);

            // Each checksum is taken over a freshly created configuration, so changes to the plan
            // and its step show up in it.
            string original = new ChecksumProvider().GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan));
            plan.Name = "Renamed";
            string renamed = new ChecksumProvider().GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan));
            // Severity is changed on the step's own configuration.
            step.InspectionStepConfiguration.SeverityType = SeverityType.Information;
            string changed = new ChecksumProvider().GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan));

            // The checksum is eight uppercase hex digits.
            Assert.Matches("^[0-9A-F]{8}$", original);
            Assert.Equal(original, renamed);
            Assert.NotEqual(original, changed);
        }

        [Fact]
        public void GeneratingThePlanChecksumKeepsTheStoredChecksumOfTheConfiguration()
        {
            var function = new InspectionFunction(Guid.NewGuid(), "CheckFiles", "Checks files", new Version(1, 1, 0), new Version(1, 0), SeverityType.Warning);
            var plan = new InspectionPlan(Guid.NewGuid(), "plan.xml", "Plan");
            plan.InspectionSteps.Add(new InspectionStep(function, new MappedParameterFactory()));
            var configuration = InspectionPlanProvider.CreateInspectionPlanConfiguration(plan);
            // A stored value set beforehand shows whether generation writes into the
            // configuration.
            configuration.Checksum = "1A2B3C4D";

            var provider = new ChecksumProvider();
            string first = provider.GenerateChecksum(configuration);

            Assert.Equal("1A2B3C4D", configuration.Checksum);
            // A second run gives the same result and still leaves the stored value alone.
            Assert.Equal(first, provider.GenerateChecksum(configuration));
            Assert.Equal("1A2B3C4D", configuration.Checksum);
        }

        [Fact]
        public void RenamedToolChangesTheToolBaseChecksumOfConfigDat()
        {
            string[] gripper = ToolBaseChecksums("Gripper");
            string[] welder = ToolBaseChecksums("Welder");

            // Index 0 is the V1_0_0 provider and index 1 is V1_1_0; each must tell the two names
            // apart.
            Assert.NotEqual(gripper[0], welder[0]);
            Assert.NotEqual(gripper[1], welder[1]);
        }

        // The V1_0_0 and V1_1_0 providers, in that order, on a $config.dat with one named tool.
        private static string[] ToolBaseChecksums(string toolName)
        {
            var model = new KrlModuleModelWrapper { Path = "$config.dat" };
            // CRLF-ended lines; TOOL_NAME[1,] assigns the name string to row 1, next to tool 1's
            // frame.
            model.InitByString("DEFDAT $CONFIG\r\n" +
                "ENUM FRAME_TYPE NONE,BASE,TCP\r\n" +
                "STRUC MACHINE_DEF_T CHAR NAME[24],INT COOP_KRC_INDEX,CHAR PARENT[24],FRAME ROOT,CHAR GEOMETRY[180]\r\n" +
                "STRUC MACHINE_FRAME_T INT MACH_DEF_INDEX,CHAR PARENT[24],CHAR GEOMETRY[180]\r\n" +
                "DECL MACHINE_DEF_T MACHINE_DEF[4]\r\n" +
                "DECL MACHINE_FRAME_T MACHINE_FRAME_DAT[4]\r\n" +
                "DECL MACHINE_FRAME_T MACHINE_TOOL_DAT[4]\r\n" +
                "DECL FRAME BASE_DATA[4]\r\nDECL CHAR BASE_NAME[4,24]\r\nDECL FRAME_TYPE BASE_TYPE[4]\r\n" +
                "DECL FRAME TOOL_DATA[4]\r\nTOOL_DATA[1]={X 0.0,Y 0.0,Z 100.0,A 0.0,B 0.0,C 0.0}\r\n" +
                "DECL CHAR TOOL_NAME[4,24]\r\nTOOL_NAME[1,]=\"" + toolName + "\"\r\n" +
                "DECL FRAME_TYPE TOOL_TYPE[4]\r\n" +
                "ENDDAT\r\n");
            // Both providers read the same read-only wrapper of the parsed model.
            var configDat = new ReadOnlyKrlDatModel(model);

            return new[]
            {
                new BelneVel.InspectionFunctionApi.V1_0_0.Logic.ConfigDatDataProvider(configDat).GetToolBaseChecksum(),
                new BelneVel.InspectionFunctionApi.V1_1_0.Logic.ConfigDatDataProvider(configDat).GetToolBaseChecksum(),
            };
        }
    }
}
