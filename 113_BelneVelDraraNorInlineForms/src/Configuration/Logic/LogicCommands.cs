namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using BelneVel.VWCodeGenerator.Plc;
    public class LogicCommands : PlcCommands
    {
        public LogicCommands(LogicTypes logicType)
        {
            this.LogicType = logicType;
        }

        public LogicTypes LogicType { get; }
    }
}
