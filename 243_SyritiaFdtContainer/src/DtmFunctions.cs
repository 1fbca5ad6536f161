using System.Linq;
using BelneVel.Dtms.Common.Xml.DTMFunctionsSchema;
using BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema;
using Jigfdt.Fdt100;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The functions of a DTM, read from the functions document it gives for the offline operation phase.
    /// </summary>
    public class DtmFunctions : IDtmFunctions
    {
        private readonly IDtm dtm;

        public DtmFunctions(IDtm dtm)
        {
            this.dtm = dtm;
        }

        /// <summary>
        /// The DTM's standard function for the application, or null when the DTM offers none.
        /// </summary>
        public IDtmStandardFunction GetStandardFunction(ApplicationID applicationId)
        {
            string document = this.dtm.GetFunctions("offline");
            if (string.IsNullOrEmpty(document))
            {
                return null;
            }

            Functions functions = DTMFunctionsRoot.Parse(document).Functions;
            StandardFunction standardFunction = functions?.StandardFunction?.FirstOrDefault(
                f => f.appId_ApplicationId != null && f.appId_ApplicationId.applicationId == ToApplicationId(applicationId));
            return standardFunction == null ? null : new DtmFunction(standardFunction.fdt_name, standardFunction.functionId, applicationId);
        }

        private static applicationId ToApplicationId(ApplicationID id)
        {
            // DlgFull is the DTM's full configuration dialog, SettingsApp its offline parameterization.
            return id == ApplicationID.SettingsApp ? applicationId.fdtOfflineParameterize : applicationId.Configuration;
        }
    }
}
