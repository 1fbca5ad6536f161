/*
 * Declares an empty class with no base type, fields or members.
 */
using BelneVel.KrlController;
using BelneVel.KrlController.Core.Memory;

namespace LanviTix.Programming.Online.IO
{
    public class OnlineConnectionErrorOccuredEventArgs
    {
    }
}
