/*
 * Pairs a check's pass/fail flag with its message; both are set in the constructor, and their
 * private setters keep them fixed from outside.
 */
namespace BelneVel.InspectionCoreFunctions.VersionIndependent.DataContracts
{
    public class CheckResult
    {
        public CheckResult(bool checkSucceeded, string resultMessage)
        {
            CheckSucceeded = checkSucceeded;
            ResultMessage = resultMessage;
        }

        public bool CheckSucceeded { get; private set; }

        public string ResultMessage { get; private set; }
    }
}
