namespace LanviTix.ObjectStoreMagic.Contracts
{
    public interface IECatHandler
    {
        /// <summary>
        /// Gets the path of the local vcid file, when the item has already been downloaded.
        /// </summary>
        /// <param name="itemVcid">The vcid with format vcid:laserSensor1.0 </param>
        /// <returns>Returns empty string when the item hasn't been downloaded and a path to the vcid element when it has already been downloaded</returns>
        string GetLocalVcidPath(string itemVcid);

        /// <summary>
        /// Gets the path of the component, when the item has already been downloaded
        /// </summary>
        /// <param name="itemName">Name of the e-Cat item to download</param>
        /// <returns>Path of the downloaded item or empty string when something went wrong</returns>
        string GetLocalVcmxPath(string itemName);
    }
}
