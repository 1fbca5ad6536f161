/*
 * Factory that hands out CancellationTokenSource instances on request.
 */
using System.Threading;

namespace BelneVel.CoreUtil.Misc
{
    public interface ICancellationTokenSourceFactory
    {
        CancellationTokenSource GetCancellationTokenSource();
    }
}
