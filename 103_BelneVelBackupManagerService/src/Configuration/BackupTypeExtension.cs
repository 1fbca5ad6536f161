/*
 * Tests BackupType flags: Is succeeds when every bit of mask is set in bt, IsExact only when both
 * values are equal.
 */
namespace BelneVel.BackupManagerService.Configuration {
    public static class BackupTypeExtension {
        public static bool Is(this BackupType bt, BackupType mask) {
            return (bt & mask) == mask;
        }

        public static bool IsExact(this BackupType bt, BackupType mask) {
            return bt == mask;
        }
    }
}
