/*
 * Convert calls CanConvert first and throws rather than returning an empty list when the check
 * fails. It then builds one info per row, reading each value through GetValue. GetValue looks up
 * the definition by name for every row and cell, so the options are read but never changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    /// <summary>
    /// Turns the rows of an imported table into target connection infos, taking each value from the
    /// column its definition names (index -1: not imported). The address column is required; rows
    /// without an address are skipped and an address seen twice is taken once.
    /// </summary>
    public class DataConverter : IDataConverter
    {
        public bool CanConvert(DataTable dataTable, IConverterOptions options)
        {
            if (dataTable == null || options == null)
            {
                return false;
            }

            var address = options.ColumnDefinitions.FirstOrDefault(x => x.Name == ColumnDefinition.Address);
            // Negative indexes pass this bound and GetValue reads them as absent. For example,
            // with 3 columns, indexes -1 to 2 pass and 3 fails, so no cell is read past the row's
            // end.
            return address != null && address.Index >= 0
                && options.ColumnDefinitions.All(x => x.Index < dataTable.Columns.Count);
        }

        public IList<TargetConnectionInfo> Convert(DataTable dataTable, IConverterOptions options)
        {
            if (!CanConvert(dataTable, options))
            {
                throw new InvalidOperationException("The table does not match the column definitions.");
            }

            var result = new List<TargetConnectionInfo>();
            foreach (DataRow row in dataTable.Rows)
            {
                var address = GetValue(row, options, ColumnDefinition.Address);
                if (string.IsNullOrWhiteSpace(address))
                {
                    continue;
                }

                var info = new TargetConnectionInfo(address)
                {
                    ServerName = GetValue(row, options, ColumnDefinition.ServerName),
                    Username = GetValue(row, options, ColumnDefinition.Username),
                    Password = GetValue(row, options, ColumnDefinition.Password)
                };
                // Contains uses TargetConnectionInfo's own equality, and the first of two equal
                // rows is kept.
                if (!result.Contains(info))
                {
                    result.Add(info);
                }
            }

            return result;
        }

        private static string GetValue(DataRow row, IConverterOptions options, string name)
        {
            var definition = options.ColumnDefinitions.FirstOrDefault(x => x.Name == name);
            // A cell that is not a string, such as DBNull, also gives null through the as cast.
            return definition == null || definition.Index < 0 ? null : row[definition.Index] as string;
        }
    }
}
