/*
 * ListEmpty through PartialSuccess are negative and Success is zero. The remaining members take
 * implicit values, from DataEqual at 1 to SchemaError at 8.
 */
namespace BelneVel.SafetyConfig.XmlImport
{
    public enum ResultType
    {
        ListEmpty = -5,
        NoDifferences = -4,
        Error = -3,
        ErrorButListNotEmpty = -2,
        PartialSuccess = -1,
        Success = 0,
        DataEqual,
        DataNotEqual,
        LoadError,
        NoDifference,
        Ok,
        OkWithDifferences,
        ReadOnly,
        SchemaError,
    };
}
