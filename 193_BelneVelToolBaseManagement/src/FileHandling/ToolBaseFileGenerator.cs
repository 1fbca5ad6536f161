/*
 * Writes one intermediate controller model to two outputs in fixed order: a config data generator
 * writes it to the config data target, then a custom data generator writes the same model to the
 * custom data target.
 */
namespace BelneVel.ToolBaseManagement.FileHandling
{
    using ConfigDat;
    using CustomDat;
    using IntermediateModel;

    public class ToolBaseFileGenerator
    {
        #region Public Methods

        public void WriteModelToFile(IConfigDat configDat, ICustomDat customDat, Controller controllerModel)
        {
            var configDatFileGenerator = new ConfigDatFileGenerator();
            configDatFileGenerator.WriteModelToFile(configDat, controllerModel);
            var customDatFileGenerator = new CustomDatFileGenerator();
            customDatFileGenerator.WriteModelToFile(customDat, controllerModel);
        }

        #endregion
    }
}
