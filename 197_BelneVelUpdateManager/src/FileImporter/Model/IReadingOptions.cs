/*
 * Settings for reading an import file: encoding, header presence, and a separation mode with its
 * separator or column width. It also offers a validity check and change notifications.
 */
using System.ComponentModel;
using System.Text;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    public interface IReadingOptions : INotifyPropertyChanged
    {
        int ColumnWidth { get; set; }

        Encoding Encoding { get; set; }

        bool HasHeader { get; set; }

        string ImportFile { get; set; }

        SeparationMode SeparationMode { get; set; }

        SeparatorInfo Separator { get; set; }

        bool IsValid();
    }
}
