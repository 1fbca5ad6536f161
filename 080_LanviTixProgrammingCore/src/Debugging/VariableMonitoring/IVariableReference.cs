using TelveVo.Create3D;
using System;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
    /// <summary>
    /// Reference to a monitored variable that indicates the state and value of the variable.
    /// </summary>
    public interface IVariableReference
    {
        /// <summary>
        /// Is called when the variable description changed.
        /// </summary>
        event EventHandler DescriptionChanged;

        /// <summary>
        /// Is called when the variable State is changed.
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// Is called when the value changed.
        /// </summary>
        event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Is called when the running time VariableType changed.
        /// </summary>
        event EventHandler TypeChanged;

        /// <summary>
        /// Gets the current description of the monitored variable.
        /// This property might change during runtime as the variable value changes.
        /// </summary>
        VariableDescription Description { get; }

        /// <summary>
        /// Gets the current ISimComponent.
        /// </summary>
        ISimComponent Component { get; }

        /// <summary>
        /// Gets an error description that is assigned when the State is
        /// invalid.
        /// </summary>
        string ErrorDescription { get; }

        /// <summary>
        /// Gets the current state of the monitored variable.
        /// This property might change during runtime as the variable value changes.
        /// </summary>
        VariableState State { get; }

        /// <summary>
        /// Gets the current type of the monitored variable.
        /// This property might change during runtime as the variable value changes.
        /// </summary>
        VariableType Type { get; }

        /// <summary>
        /// Gets the current value of the monitored variable.
        /// </summary>
        object Value { get; }
    }

    /// <summary>
    /// Specifies the state of a <see cref="IVariableReference"/>.
    /// </summary>
    public enum VariableState
    {
        /// <summary>
        /// The variable reference has not been initialized yet.
        /// </summary>
        NotInitialized,

        /// <summary>
        /// The variable specified in the variable description does not exist.
        /// </summary>
        VariableNotExists,

        /// <summary>
        /// The variable data could not be retrieved from the KRL program.
        /// </summary>
        DataNotAvailable,

        /// <summary>
        /// An unknown error occurred.
        /// </summary>
        UnknownError,

        /// <summary>
        /// The variable has been successfully read.
        /// </summary>
        Read,

        /// <summary>
        /// Names of the other version (163's watch window): Ok/Valid read, Uninitialized/Dead not
        /// initialized yet, DoesntExist, NotAvailable and Error the failures above.
        /// </summary>
        Ok = Read,
        Valid = Read,
        Uninitialized = NotInitialized,
        Dead = NotInitialized,
        DoesntExist = VariableNotExists,
        NotAvailable = DataNotAvailable,
        Error = UnknownError,
    }

    /// <summary>
    /// Specifies the type of a variable.
    /// </summary>
    public enum VariableType
    {
        /// <summary>
        /// The type of the variable could not be determined.
        /// </summary>
        UnknownVariable,

        /// <summary>
        /// The variable is a boolean.
        /// </summary>
        BoolVariable,

        /// <summary>
        /// The variable is an array.
        /// </summary>
        ArrayVariable,

        /// <summary>
        /// The varialbe is a char.
        /// </summary>
        CharVariable,

        /// <summary>
        /// The variable is an enum.
        /// </summary>
        EnumVariable,

        /// <summary>
        /// The variable is an error.
        /// </summary>
        ErrorVariable,

        /// <summary>
        /// The variable is a number.
        /// </summary>
        NumberVariable,

        /// <summary>
        /// The variable is a structure.
        /// </summary>
        StructVariable,

        /// <summary>
        /// The variable is a string.
        /// </summary>
        TextVariable,

        /// <summary>
        /// The variable is a signal.
        /// </summary>
        Signal,

        /// <summary>
        /// The variable describes an expression.
        /// </summary>
        Expression,

        /// <summary>
        /// Names of the other version (163's watch window).
        /// </summary>
        BOOL = BoolVariable,
        Array = ArrayVariable,
        Character = CharVariable,
        Enum = EnumVariable,
        Error = ErrorVariable,
        Number = NumberVariable,
        Structure = StructVariable,
        StringList = TextVariable,
    }
}
