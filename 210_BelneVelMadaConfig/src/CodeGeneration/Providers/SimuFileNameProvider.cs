using System;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    /// <summary>
    /// This class overides the base filename provider in order to adapt the filepaths for simulation axis.
    /// </summary>
    /// <seealso cref="BelneVel.MadaConfig.CodeGeneration.Providers.LandaliaNgFileNameProvider" />
    public class SimuFileNameProvider : LandaliaNgFileNameProvider
    {
        /// <summary>
        /// Path to Config\User\Common\Mada\SimuAxis
        /// </summary>
        private const string ConfigUserCommonMadaSimuAxisPath = @"Config:\User\Common\Mada\SimuAxis\";

        /// <summary>
        /// Path to Mada\SimuAxis (-> Additional driver config)
        /// </summary>
        private const string RelativeConfigUserCommonMadaSimuPath = @"Mada/SimuAxis/";

        /// <summary>
        /// Returns the specific axis file path
        /// </summary>
        /// <param name="index">axis index</param>
        /// <returns>
        /// path
        /// </returns>
        public override string GetAxisFilePath(int index)
        {
            return ConfigUserCommonMadaSimuAxisPath + "E" + index
                   + ".xml";
        }

        /// <summary>
        /// Returns the relative axis file path, that can be used in a configuration file at a different location
        /// </summary>
        /// <param name="index">axis index</param>
        /// <param name="relativeTo">relative to</param>
        /// <returns>
        /// path
        /// </returns>
        public override string GetRelativeAxisFilePath(int index, ConfigFiles relativeTo)
        {
            switch (relativeTo)
            {
                case ConfigFiles.CfCore:
                    throw new NotImplementedException();

                case ConfigFiles.KrcAxis:
                    throw new NotImplementedException();

                case ConfigFiles.SimuAxis:
                    return RelativeConfigUserCommonMadaSimuPath + "E" + index
                           + ".xml";

                case ConfigFiles.SimuAxisKrc:
                    return RelativeConfigUserCommonMadaSimuPath + "E" + index
                           + ".xml";

                case ConfigFiles.MachineDat:
                    throw new NotImplementedException();

                case ConfigFiles.NextgenDriveTech:
                    return RelativeConfigUserCommonMadaSimuPath + "E" + index
                           + ".xml";

                default:
                    throw new ArgumentOutOfRangeException("relativeTo");
            }
        }
    }
}
