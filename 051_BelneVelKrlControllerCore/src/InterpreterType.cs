namespace BelneVel.KrlController.Core
{
    /// <summary>
    /// The robot interpreter followed by eight submit interpreters, in declaration order.
    /// </summary>
    public enum InterpreterType
    {
        Robot,
        Submit1,
        Submit2,
        Submit3,
        Submit4,
        Submit5,
        Submit6,
        Submit7,
        Submit8,

        /// <summary>
        /// No interpreter, e.g. an interpreter number that names none of the above.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Names of the other version for the robot (main, motion) interpreter.
        /// </summary>
        Main = Robot,
        MainInterpreter = Robot,
        Interpreter = Robot,
        Motion = Robot,
        KRLInterpreter = Robot,

        /// <summary>
        /// Names of the other version for the submit interpreters: the (system) submit interpreter is
        /// Submit1, the extended submit interpreters 1 to 7 are Submit2 to Submit8; by interpreter number
        /// ($INTERPRETER 2 to 9) Ik, Sps, Env, Neu, String, Key, Tb and Ap are Submit1 to Submit8.
        /// </summary>
        Submit = Submit1,
        SubmitInterpreter = Submit1,
        ExtendedSubmitInterpreter1 = Submit2,
        ExtendedSubmitInterpreter2 = Submit3,
        ExtendedSubmitInterpreter3 = Submit4,
        ExtendedSubmitInterpreter4 = Submit5,
        ExtendedSubmitInterpreter5 = Submit6,
        ExtendedSubmitInterpreter6 = Submit7,
        ExtendedSubmitInterpreter7 = Submit8,
        Sub1 = Submit1,
        Sub2 = Submit2,
        Sub3 = Submit3,
        Sub4 = Submit4,
        Sub5 = Submit5,
        Sub6 = Submit6,
        Sub7 = Submit7,
        Sub8 = Submit8,
        Ik = Submit1,
        Sps = Submit2,
        Env = Submit3,
        Neu = Submit4,
        String = Submit5,
        Key = Submit6,
        Tb = Submit7,
        Ap = Submit8,
        Background = 9,
        None = -2,
        No = None,

        /// <summary>
        /// Names of the other version (198's online controller): Application, Krl and MotionInterpreter
        /// are the robot interpreter; the macro, tool/base and master interpreters of the controller's
        /// runtime have values of their own.
        /// </summary>
        Application = Robot,
        Krl = Robot,
        MotionInterpreter = Robot,
        KrlMacroInterpreter = 10,
        ToolLeftHanded = 11,
        ToolRightHanded = 12,
        BaseLeftHanded = 13,
        BaseRightHanded = 14,
        MasterInterpreter = 15,
        TestInterpreter = 16,
        KRL = Robot,
        Program = Robot,
    }
}
