namespace BelneVel.Controls.ImagePicker
{
    /// <summary>
    /// To specify the type of the picker.
    /// </summary>
    public enum PickerType
    {
        /// <summary>
        /// The picker opens an existing image file.
        /// </summary>
        OpenFile,
        FolderBrowser,
        SaveFile
    }
}
