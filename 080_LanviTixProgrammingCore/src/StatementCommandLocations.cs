namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// The group ids of the statement commands (see <see cref="CommandLocationAttribute"/>): the
    /// groups of the program editor's statement menus.
    /// </summary>
    public static class StatementCommandLocations
    {
        public const string ControlFlow = "ControlFlow";

        public const string ExpertSingle = "ExpertSingle";

        public const string Interrupt = "Interrupt";

        public const string LogicVariables = "LogicVariables";

        public const string Loops = "Loops";

        public const string Miscellaneous = "Miscellaneous";

        public const string Simulation = "Simulation";
    }
}
