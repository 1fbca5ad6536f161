/*
 * Reports safety option versions and whether a given option is installed; implementations are
 * disposable.
 */
using System;

namespace BelneVel.SafetyConfig.SafetyProducts
{
    public interface ISafetyProductService : IDisposable
    {
        Version GetSafetyOptionVersion();
        Version GetSafetyOptionVersion(SafetyProductEnum safetyProduct);
        bool IsOptionInstalled(SafetyProductEnum safetyProduct);
    }
}
