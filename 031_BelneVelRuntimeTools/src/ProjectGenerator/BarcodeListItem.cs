using System.Globalization;
using BelneVel.ProjectGenerator.Parser;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    /// <summary>
    ///   Item of the barcode List.
    /// </summary>
    public class BarcodeListItem
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="BarcodeListItem" /> class.
        /// </summary>
        /// <param name="barcode"> The barcode. </param>
        /// <param name="systemSoftware"> The system software. </param>
        /// <param name="atd"> The atd. </param>
        /// <param name="atdFile"> The atd file. </param>
        /// <param name="bsiFile"> The bsi file. </param>
        /// <param name="bsiKRobFile"> The bsi landalia robot file. </param>
        /// <param name="bsiCabFile"> The bsi control cabinet file. </param>
        public BarcodeListItem(
            string barcode,
            string systemSoftware,
            AtdParameter atd,
            string atdFile,
            string bsiFile,
            string bsiKRobFile,
            string bsiCabFile)
        {
            BsiKRobFile = bsiKRobFile;
            Barcode = barcode;
            SystemSoftware = systemSoftware;

            // atd must not be null. Robot, customer, country, city and description all come from
            // it.
            Robot = atd.TrafoName;
            Customer = atd.CustomerName;
            Country = atd.DeliveryAddressCountry;
            try
            {
                // RegionInfo throws for a null or unrecognised name. The exception is swallowed,
                // so Country keeps the raw value from the file. A recognised code such as "DE" is
                // replaced by its localized display name.
                var ri = new RegionInfo(atd.DeliveryAddressCountry);
                Country = ri.DisplayName;
            }
            catch (System.Exception)
            {
            }
            City = atd.DeliveryAddressCity;
            Description = atd.MaterialDescriptionCabinet;
            AtdFile = atdFile;
            BsiFile = bsiFile;
            BsiCabFile = bsiCabFile;
        }

        #region Properties

        public string AtdFile { get; set; }

        public string Barcode { get; set; }

        public string BsiCabFile { get; set; }

        public string BsiFile { get; set; }

        public string BsiKRobFile { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Customer { get; set; }

        public string Description { get; set; }

        public string Robot { get; set; }

        public string SystemSoftware { get; set; }

        #endregion

        #region Methods

        public override string ToString()
        {
            // Null parts concatenate as empty strings, and the fields are joined without
            // separators.
            return Barcode + Robot + SystemSoftware + Description + AtdFile + BsiFile;
        }

        #endregion
    }
}
