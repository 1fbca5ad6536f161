/*
 * Declares access to KRL variables by name or by module and variable. It covers reading single,
 * multiple or typed values, writing, turning an expression string into a string, and asking
 * whether a variable is declared or initialized; VarState Unknown is 0.
 */
namespace BelneVel.KRCModel.Robot.Variables
{
    public interface IKRLVariables
    {
        VariableInfo this[string name] { get; }

        string ShowExpression(string expression);

       
        void EditVar(string variableName, object value);

        VarState GetVarState(string varName);

        VarState GetVarState(string moduleName, string variableName);


        T ShowVar<T>(string moduleName, string variableName);

        string[] ShowMultiVar(string[] variableNames);

        void SetVar(string moduleName, string variableName, object value);
    }

    public delegate void SetInfoAnswerEventHandler(object sender, SetInfoAnswerArgs args);

    public enum VarState
    {
        Unknown=0,
        Declared,         
        Initialized       
     } 
}
