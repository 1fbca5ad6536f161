namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// The system module checks of <see cref="SystemModule"/> on a path.
    /// </summary>
    public static class SystemModulePathExtensions
    {
        /// <summary>
        /// Whether the path names one of the $OPERATE data files.
        /// </summary>
        public static bool IsOperate(this string path) => SystemModule.IsOperate(path);
    }
}
