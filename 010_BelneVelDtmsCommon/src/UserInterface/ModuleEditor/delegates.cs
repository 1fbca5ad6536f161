/*
 * Callback signatures: one maps an object value, one tests a value against a Parameter.
 */
namespace BelneVel.Dtms.Common.UserInterface.ModuleEditor
{
    public delegate object ResolutionStepperDelegate(object value);
    public delegate bool ValueValidationDelegate(Parameter parameter, object value);
}
