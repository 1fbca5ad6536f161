/*
 * Describes one scheduled backup slot and computes when it next falls due. CalculateBaseBackupTime
 * sets Time to today at Hours:Minutes and, for a weekly slot, moves it forward to the configured
 * Day. It then calls CalculateNextBackupTime, which steps Time forward by one day (daily) or seven
 * days (weekly) until it is no longer before now. Both methods overwrite Time in place, so they
 * change the object they are called on.
 */
using System;

namespace BelneVel.BackupManagerService.Configuration
{
    public class BackupTime
    {
        public enum SaveInterval { Daily, Weekly };
        /// <summary>
        /// Copies all five properties; the copy and the source then change independently.
        /// </summary>
        public BackupTime(BackupTime backupTime)
        {
            this.BackupInterval = backupTime.BackupInterval;
            this.Day = backupTime.Day;
            this.Hours = backupTime.Hours;
            this.Minutes = backupTime.Minutes;
            this.Time = backupTime.Time;

        }

        public BackupTime()
        {
            
        }

        /// <summary>
        /// Sets only the interval and Time, so Hours and Minutes stay 0 and Day stays Sunday. A
        /// later CalculateBaseBackupTime would therefore replace Time with midnight.
        /// </summary>
        internal BackupTime(SaveInterval backupInterval, DateTime time)
        {
            this.BackupInterval = backupInterval;
            this.Time = time;

        }
    
        public SaveInterval BackupInterval { get; set; }

        public DayOfWeek Day { get; set; }

        public int Hours { get; set; }

        public int Minutes { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// Example: now is Wednesday 10:00, Hours 8, Minutes 30. Weekly with Day Monday moves from
        /// Wednesday 08:30 to the next Monday 08:30, which is not before now, so it stays. Daily
        /// gives Wednesday 08:30, which is earlier than now, so it becomes Thursday 08:30. Hours
        /// above 23 or Minutes above 59 make the DateTime constructor throw.
        /// </summary>
        public DateTime CalculateBaseBackupTime(DateTime now)
        {
            Time = new DateTime(now.Year, now.Month, now.Day, Hours, Minutes, 0);

            if (BackupInterval == SaveInterval.Weekly)
            {
                // Compares day names as text; for a defined DayOfWeek the loop stops after at most
                // six steps.
                while (Time.DayOfWeek.ToString() != Day.ToString())
                {
                    Time = Time.AddDays(1);
                }
            }

            CalculateNextBackupTime(now);

            return Time;
        }

        /// <summary>
        /// A Time equal to now counts as due and is not advanced. Returns the same instance, so
        /// callers can chain it.
        /// </summary>
        public BackupTime CalculateNextBackupTime(DateTime now)
        {
            if (BackupInterval == SaveInterval.Daily)
            {
                while (Time < now)
                {
                    Time = Time.AddDays(1);
                }
            }
            else if (BackupInterval == SaveInterval.Weekly)
            {
                while (Time < now)
                {
                    Time = Time.AddDays(7);
                }
            }

            return this;
        }
    }
    
}
