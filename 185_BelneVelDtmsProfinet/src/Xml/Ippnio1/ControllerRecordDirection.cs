/*
 * Lists record directions with singular aliases: Input equals Inputs (0) and Output equals Outputs
 * (1).
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum ControllerRecordDirection
    {
        Inputs,
        Outputs,
        Input = Inputs,
        Output = Outputs
    }
}
