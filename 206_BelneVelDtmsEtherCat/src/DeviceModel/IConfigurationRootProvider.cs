/*
 * Hands out the ConfigurationRoot to callers that need configuration data.
 */
namespace BelneVel.Dtms.EtherCat.DeviceModel
{
    internal interface IConfigurationRootProvider
    {
        #region Methods

        Configuration.ConfigurationRoot GetConfiguration();

        #endregion
    }
}
