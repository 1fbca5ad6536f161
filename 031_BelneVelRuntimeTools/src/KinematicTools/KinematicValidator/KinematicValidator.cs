/*
 * Checks one machine against values encoded in its display name. The constructor extracts an
 * expected current and voltage. IsServoGunValid then compares four properties, read through
 * KinematicPropertyReader, using exact string matches. Each failed check appends a message to one
 * list, and GetDiagnosisList returns that same list instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.RuntimeTools.KinematicTools.Helper;

namespace BelneVel.RuntimeTools.KinematicTools.KinematicValidator
{
    internal class KinematicValidator
    {
        /// <summary>
        /// The pattern is an underscore, two digits, an optional A, an underscore, three digits,
        /// then an optional V or any one character. For "Gun_12A_400V", group 1 is "12" and group 2
        /// is "400"; "Gun_12_400" also matches.
        /// </summary>
        private readonly Regex currentAndVoltageRegex = new Regex("_(\\d\\d)(?:A|)_(\\d\\d\\d)(?:V|.|)", RegexOptions.Compiled);
        private readonly IKinematicMachine kinematicMachine;
        private readonly KinematicPropertyReader propertyReader;
        private readonly List<string> diagnosis = new List<string>();
        private string expectedVoltage;
        private string expectedCurrent;


        public KinematicValidator(IKinematicMachine kinematicMachine)
        {
            this.kinematicMachine = kinematicMachine;
            propertyReader = new KinematicPropertyReader(kinematicMachine);
            ReadCurrentAndVoltage(kinematicMachine);
        }

        private void ReadCurrentAndVoltage(INamedDomainModule machine)
        {
            var match = currentAndVoltageRegex.Match(machine.DisplayName);
            if (!match.Success || match.Groups.Count != 3)
            {
                diagnosis.Add($"Cannot interpret display name of gun {machine.DisplayName}. Please check naming conventions.");
            }
            // On a failed match both groups read as empty strings, and the checks are then
            // skipped.
            expectedCurrent = match.Groups[1].Value;
            expectedVoltage = match.Groups[2].Value;
        }

        public bool IsServoGunValid()
        {
            // A name that could not be parsed reports only that message. After a failure, further
            // calls skip the checks, so messages are not duplicated.
            if (!diagnosis.Any())
            {
                CheckCurrent();
                CheckSupplyVoltage();
                CheckCouplingGroupId();
                CheckForceControlled();
            }
            return !diagnosis.Any();
        }

        public List<string> GetDiagnosisList()
        {
            return diagnosis;
        }

        private void CheckCurrent()
        {
            CheckProperty(propertyReader.ReadDriveProperty, expectedCurrent, "CurrentToUse");
        }

        private void CheckSupplyVoltage()
        {
            const string Prefix = "SV";
            // For the name "Gun_12A_400V", this expects "SV400" at Krc/SupplyVoltage.
            string expected = Prefix + expectedVoltage;
            CheckProperty(propertyReader.ReadKinematicProperty, expected, "Krc", "SupplyVoltage");
        }

        private void CheckCouplingGroupId()
        {
            string expected = "<generate>";
            CheckProperty(propertyReader.ReadAxisProperty, expected, "CouplingGroupId");
        }

        private void CheckForceControlled()
        {
            const string Prefix = "True";
            string expected = $"{Prefix}";
            CheckProperty(propertyReader.ReadAxisProperty, expected, "ForceControlled");
        }

        private void CheckProperty(System.Func<string, string> propertyFunction, string expectedValue, string name)
        {
            try
            {
                // A missing node gives the placeholder text, which fails the comparison and is
                // reported as Wrong; only a property with a null value reaches this catch and is
                // reported as Missing.
                var currentValue = propertyFunction.Invoke(name);
                CheckPropertyValue(expectedValue, name, currentValue);
            }
            catch (System.NullReferenceException)
            {
                diagnosis.Add("Missing  " + name + " for gun: " + kinematicMachine.DisplayName);
            }
        }

        private void CheckProperty(System.Func<string, string, string> propertyFunction, string expectedValue, string path, string name)
        {
            try
            {
                var value = propertyFunction.Invoke(path, name);
                CheckPropertyValue(expectedValue, name, value);
            }
            catch (System.NullReferenceException)
            {
                diagnosis.Add("Missing  " + name + " for gun: " + kinematicMachine.DisplayName);
            }
        }

        private void CheckPropertyValue(string expectedValue, string name, string actualValue)
        {
            // The comparison is ordinal and case-sensitive, so "12.0" or "true" does not equal
            // "12" or "True".
            if (!expectedValue.Equals(actualValue))
                diagnosis.Add("Wrong " + name + " for gun: " + kinematicMachine.DisplayName);
        }
    }
}
