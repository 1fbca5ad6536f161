/*
 * Second step of a registration chain: it sets how the entry's instances are shared.
 */
namespace BelneVel.CoreUtil.DependencyInjection
{
    public interface ILifetime
    {
        void WithLifetime(Lifetime lifetime);
    }
}
