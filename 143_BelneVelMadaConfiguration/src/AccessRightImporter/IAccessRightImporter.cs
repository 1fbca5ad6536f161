/*
 * Contract for an object whose ImportAccessRights call applies its access rights.
 */
namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    public interface IAccessRightImporter
    {
        #region Methods

        void ImportAccessRights();

        #endregion
    }
}
