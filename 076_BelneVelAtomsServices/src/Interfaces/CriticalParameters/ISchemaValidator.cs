/*
 * Validates XML that is passed as a string, and returns nothing.
 */
namespace BelneVel.AtomsServices.Interfaces.CriticalParameters
{
    #region Using-Directives


    #endregion

    public interface ISchemaValidator
    {
        #region Methods

        void Validate(string xmlToValidate);

        #endregion
    }
}
