namespace Syritia.Components
{
    /// <summary>
    /// Base of a configuration section that holds one object, read and written by the configuration service.
    /// </summary>
    public class SyritiaComponentConfiguration
    {
        /// <summary>
        /// Checks the values read from the configuration; called after each read.
        /// </summary>
        public virtual void Validate()
        {
        }
    }
}
