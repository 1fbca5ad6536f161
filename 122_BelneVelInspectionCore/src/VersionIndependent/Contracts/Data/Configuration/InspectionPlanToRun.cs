/*
 * Plain entry pairing a plan identifier with whether that plan prevents deployment.
 */
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration
{
    public class InspectionPlanToRun
    {
        public Guid Identifier
        {
            get;
            set;
        }

        public bool PreventsDeployment
        {
            get;
            set;
        }
    }
}
