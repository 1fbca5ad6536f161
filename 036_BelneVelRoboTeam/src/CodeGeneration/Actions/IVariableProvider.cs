namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
    /// <summary>
    /// Sets the values of a data list's variables.
    /// </summary>
    public interface IVariableProvider
    {
        void SetPrimitive(string variableName, bool value);

        void SetPrimitive(string variableName, int value);

        void SetPrimitive(string variableName, double value);

        void SetPrimitive(string variableName, string value);
    }
}
