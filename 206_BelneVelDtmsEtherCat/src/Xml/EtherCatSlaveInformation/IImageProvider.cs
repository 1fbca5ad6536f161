/*
 * Three settable image forms: Image and ImageFile as strings, ImageData as a byte array.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal interface IImageProvider
    {
        string Image { get; set; }

        byte[] ImageData { get; set; }

        string ImageFile { get; set; }
    }
}
