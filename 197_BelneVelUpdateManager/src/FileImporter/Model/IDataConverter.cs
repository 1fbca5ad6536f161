/*
 * Checks whether a data table can be converted with the given options, then converts it into a
 * list of target connection infos.
 */
using System.Collections.Generic;
using System.Data;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    public interface IDataConverter
    {
        bool CanConvert(DataTable dataTable, IConverterOptions options);
        IList<TargetConnectionInfo> Convert(DataTable dataTable, IConverterOptions options);
    }
}
