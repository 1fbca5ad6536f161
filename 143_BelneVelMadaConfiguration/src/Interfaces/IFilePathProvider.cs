namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides the paths of the configuration files.
    /// </summary>
    public interface IFilePathProvider
    {
        /// <summary>
        /// Gets the path of the specified configuration file.
        /// </summary>
        /// <param name="file">The configuration file.</param>
        string GetPath(ConfigFiles file);

        /// <summary>
        /// Gets the path of the axis file with the specified index.
        /// </summary>
        /// <param name="index">The axis index.</param>
        string GetAxisFilePath(int index);

        /// <summary>
        /// Gets the path of the axis file.
        /// </summary>
        string GetAxisFilePath();

        /// <summary>
        /// Gets the path of the axis file with the specified index relative to the given configuration file.
        /// </summary>
        /// <param name="index">The axis index.</param>
        /// <param name="relativeTo">The configuration file the path is relative to.</param>
        string GetRelativeAxisFilePath(int index, ConfigFiles relativeTo);

        /// <summary>
        /// Gets the path of the control file with the specified index.
        /// </summary>
        /// <param name="index">The axis index.</param>
        string GetCtrlFilePath(int index);

        /// <summary>
        /// Gets the path of the control file with the specified index relative to the given configuration file.
        /// </summary>
        /// <param name="index">The axis index.</param>
        /// <param name="relativeTo">The configuration file the path is relative to.</param>
        string GetRelativeCtrlFilePath(int index, ConfigFiles relativeTo);

        /// <summary>
        /// Gets the path of the control additional function file with the specified index.
        /// </summary>
        /// <param name="index">The axis index.</param>
        string GetCtrAddFuncFilePath(int index);

        /// <summary>
        /// Gets the path of the control additional function file with the specified index relative to the given configuration file.
        /// </summary>
        /// <param name="index">The axis index.</param>
        /// <param name="relativeTo">The configuration file the path is relative to.</param>
        string GetRelativeCtrlAddFuncFilePath(int index, ConfigFiles relativeTo);

        /// <summary>
        /// Gets the path of the additional function file of the specified axis.
        /// </summary>
        /// <param name="axisIdentifier">The axis identifier.</param>
        string GetAdditionalFunctionFilePath(string axisIdentifier);

        /// <summary>
        /// Gets the relative path of the additional function file of the specified axis.
        /// </summary>
        /// <param name="axisIdentifier">The axis identifier.</param>
        string GetRelativeAddFuncFilePath(string axisIdentifier);

        /// <summary>
        /// Gets the common user path.
        /// </summary>
        string GetUserCommonPath();

        /// <summary>
        /// Gets the robot path.
        /// </summary>
        string GetRobotPath();

        /// <summary>
        /// Gets the technology path.
        /// </summary>
        string GetTechPath();
    }
}
