namespace BelneVel.Controls.FilePicker
{
    /// <summary>
    /// To specify the type of the picker.
    /// </summary>
    public enum PickerType
    {
        /// <summary>
        /// The picker opens an existing file.
        /// </summary>
        OpenFile,
        FolderBrowser,
        SaveFile,
        // Names the project generator's views use.
        File = OpenFile,
        Directory = FolderBrowser
    }
}
