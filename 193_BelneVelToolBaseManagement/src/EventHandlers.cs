/*
 * A list of strings that adds no members of its own to List<string>.
 */
using System.Collections.Generic;

namespace BelneVel.ToolBaseManagement
{
    public class EventHandlers : List<string>
    {
    }
}
