/*
 * Lists submodule IO kinds; NONE aliases NeitherInputNorOutput at 0, and IO is 3.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum SubmoduleType
    {
        NeitherInputNorOutput,
        Input,
        Output,
        IO,
        NONE = NeitherInputNorOutput
    }
}
