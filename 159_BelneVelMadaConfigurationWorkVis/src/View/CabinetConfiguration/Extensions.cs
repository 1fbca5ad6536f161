/*
 * Stores a point as X and Y metadata on a properties node inside a transaction. It skips nodes
 * that carry a Delete property and does nothing for a null node.
 */
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using System.Windows;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    public static class Extensions
    {
        /// <summary>
        /// Saves an location at the given properties node.
        /// </summary>
        public static void SaveLocation(this IPropertiesNode propertiesRoot, Point point)
        {
            if (propertiesRoot == null)
            {
                return;
            }

            using (OsTrans transaction = new OsTrans(propertiesRoot))
            {
                try
                {
                    if (!propertiesRoot.ContainsProperty("Delete"))
                    {
                        propertiesRoot.SetMetaDataValue<double>("X", point.X);
                        propertiesRoot.SetMetaDataValue<double>("Y", point.Y);
                    }
                }
                finally
                {
                    // EndUpdate runs in finally, so the transaction is closed even if setting a
                    // value throws.
                    transaction.EndUpdate();
                }
            }
        }
    }
}
