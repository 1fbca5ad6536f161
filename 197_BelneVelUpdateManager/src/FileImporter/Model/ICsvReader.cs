/*
 * Reads CSV input into a data table and exposes the first row, the counts of read and wrong lines,
 * and property change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    public interface ICsvReader : INotifyPropertyChanged
    {
        DataTable CsvData { get; }

        List<string> FirstRow { get; }

        int ReadLineCount { get; }

        int WrongLineCount { get; }

        bool CanRead();

        void Clear();

        void Read();
    }
}
