/*
 * Maps int return codes to messages, either listed all together or looked up one code at a time.
 */
using System.Collections.Generic;

namespace Landalia.Projector
{
    public interface IProjectorReturnCodes
    {
        IEnumerable<KeyValuePair<int, string>> GetAll();
        
        bool TryGetMessage(int code, out string message);
    }
}
