/*
 * Contract returning a KrcAxesBrakeTestElement from a single ReadBrakeTest call.
 */
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.BrakeTest
{
    public interface IKrcAxesXmlReader
    {
        #region Methods

        KrcAxesBrakeTestElement ReadBrakeTest();
        #endregion
    }
}
