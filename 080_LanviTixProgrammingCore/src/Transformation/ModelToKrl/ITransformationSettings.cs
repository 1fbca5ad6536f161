namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    using System;

    /// <summary>
    ///     Represent an object that provide access to settings.
    /// </summary>
    public interface ITransformationSettings
    {
        /// <summary>
        ///     Gets a setting value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The settings value if found, the default value otherwise.</returns>
        T GetSetting<T>(string name, T defaultValue);

        /// <summary>
        ///     Gets a setting value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The settings value if found, the default value otherwise.</returns>
        T GetSetting<T>(string name, Func<string, T> defaultValue);

        /// <summary>
        ///     Sets a settings value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        void SetSetting<T>(string name, T value);
    }
}
