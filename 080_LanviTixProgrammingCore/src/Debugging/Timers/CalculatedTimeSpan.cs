/*
 * An immutable value that splits one span of calculated time into five parts (initial, motion,
 * trigger, wait-sec and wait-for), with Total as their sum. Arithmetic works part by part. Each
 * AddXxx method returns a copy with only one part increased, so callers build a value by chaining
 * calls. Equality and hashing compare all five parts, so two values with the same Total but a
 * different split are unequal. ToString prints the total followed by the parts that are not zero.
 */
namespace LanviTix.ProgrammingCore.Debugging.Timers
{
    using System;
    using System.Collections.Generic;

    public readonly struct CalculatedTimeSpan : IEquatable<CalculatedTimeSpan>
    {
        /// <summary>
        /// Never assigned, so it holds the struct default: all five parts are TimeSpan.Zero.
        /// </summary>
        public static readonly CalculatedTimeSpan Zero;

        /// <summary>
        /// Puts the whole span into Initial and sets the other four parts to zero, so Total equals
        /// initial.
        /// </summary>
        public CalculatedTimeSpan(TimeSpan initial)
        {
            this.Initial = initial;
            this.MotionTime = TimeSpan.Zero;
            this.WaitSecTime = TimeSpan.Zero;
            this.WaitForTime = TimeSpan.Zero;
            this.TriggerTime = TimeSpan.Zero;
        }

        /// <summary>
        /// The parameter order is motion, trigger, wait-sec, wait-for, which is not the order of
        /// the assignments below, so positional callers must follow the parameter list.
        /// </summary>
        public CalculatedTimeSpan(TimeSpan initial, TimeSpan motionTime, TimeSpan triggerTime, TimeSpan waitSecTime, TimeSpan waitForTime)
        {
            this.Initial = initial;
            this.MotionTime = motionTime;
            this.WaitSecTime = waitSecTime;
            this.WaitForTime = waitForTime;
            this.TriggerTime = triggerTime;
        }

        /// <summary>
        /// Recomputed on every read. TimeSpan addition throws OverflowException if the sum leaves
        /// the TimeSpan range.
        /// </summary>
        public TimeSpan Total => this.Initial + this.MotionTime + this.TriggerTime + this.WaitSecTime + this.WaitForTime;

        public TimeSpan Initial { get; }

        public TimeSpan TriggerTime { get; }

        public TimeSpan MotionTime { get; }

        public TimeSpan WaitSecTime { get; }

        public TimeSpan WaitForTime { get; }

        public static bool operator ==(CalculatedTimeSpan left, CalculatedTimeSpan right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CalculatedTimeSpan left, CalculatedTimeSpan right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Parts can become negative. CalculatedTimeStopwatch.Stop checks the resulting Total for
        /// that case.
        /// </summary>
        public static CalculatedTimeSpan operator -(CalculatedTimeSpan t1, CalculatedTimeSpan t2)
        {
            return t1.Subtract(t2);
        }

        public static CalculatedTimeSpan operator +(CalculatedTimeSpan t1, CalculatedTimeSpan t2)
        {
            return t1.Add(t2);
        }

        /// <summary>
        /// Adds part by part; for example, motion 2s plus motion 3s gives motion 5s, and the other
        /// parts are summed the same way.
        /// </summary>
        public CalculatedTimeSpan Add(CalculatedTimeSpan time)
        {
            return new CalculatedTimeSpan(
                this.Initial + time.Initial,
                this.MotionTime + time.MotionTime,
                this.TriggerTime + time.TriggerTime,
                this.WaitSecTime + time.WaitSecTime,
                this.WaitForTime + time.WaitForTime);
        }

        public CalculatedTimeSpan Subtract(CalculatedTimeSpan time)
        {
            return new CalculatedTimeSpan(
                this.Initial - time.Initial,
                this.MotionTime - time.MotionTime,
                this.TriggerTime - time.TriggerTime,
                this.WaitSecTime - time.WaitSecTime,
                this.WaitForTime - time.WaitForTime);
        }

        public CalculatedTimeSpan AddMotionTime(TimeSpan time)
        {
            return new CalculatedTimeSpan(this.Initial, this.MotionTime + time, this.TriggerTime, this.WaitSecTime, this.WaitForTime);
        }

        public CalculatedTimeSpan AddTriggerTime(TimeSpan time)
        {
            return new CalculatedTimeSpan(this.Initial, this.MotionTime, this.TriggerTime + time, this.WaitSecTime, this.WaitForTime);
        }

        public CalculatedTimeSpan AddWaitSecTime(TimeSpan time)
        {
            return new CalculatedTimeSpan(this.Initial, this.MotionTime, this.TriggerTime, this.WaitSecTime + time, this.WaitForTime);
        }

        public CalculatedTimeSpan AddWaitForTime(TimeSpan time)
        {
            return new CalculatedTimeSpan(this.Initial, this.MotionTime, this.TriggerTime, this.WaitSecTime, this.WaitForTime + time);
        }

        public bool Equals(CalculatedTimeSpan other)
        {
            return this.Initial.Equals(other.Initial)
                && this.TriggerTime.Equals(other.TriggerTime)
                && this.MotionTime.Equals(other.MotionTime)
                && this.WaitSecTime.Equals(other.WaitSecTime)
                && this.WaitForTime.Equals(other.WaitForTime);
        }

        public override bool Equals(object obj)
        {
            return obj is CalculatedTimeSpan span && this.Equals(span);
        }

        /// <summary>
        /// Combines the parts in the same order as Equals, multiplying by 397 and XOR-ing at each
        /// step, so equal values always produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = this.Initial.GetHashCode();
            hashCode = (hashCode * 397) ^ this.TriggerTime.GetHashCode();
            hashCode = (hashCode * 397) ^ this.MotionTime.GetHashCode();
            hashCode = (hashCode * 397) ^ this.WaitSecTime.GetHashCode();
            hashCode = (hashCode * 397) ^ this.WaitForTime.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            TimeSpan total = this.Total;

            var list = new List<string>();

            // Initial is tested with !=, so a negative Initial is still listed. The later parts
            // are tested with >, so they are skipped when negative.
            if (this.Initial != TimeSpan.Zero)
            {
                // The parts are checked in order, and the first one equal to Total is printed
                // alone. For example, with only Motion set to 2s the result is "Motion 00:00:02".
                if (this.Initial == total)
                {
                    return $"Initial {this.Initial}";
                }

                list.Add($"Initial {this.Initial}");
            }

            if (this.MotionTime > TimeSpan.Zero)
            {
                if (this.MotionTime == total)
                {
                    return $"Motion {this.MotionTime}";
                }

                list.Add($"Motion {this.MotionTime}");
            }

            if (this.TriggerTime > TimeSpan.Zero)
            {
                if (this.TriggerTime == total)
                {
                    return $"Trigger {this.TriggerTime}";
                }

                list.Add($"Trigger {this.TriggerTime}");
            }

            if (this.WaitSecTime > TimeSpan.Zero)
            {
                if (this.WaitSecTime == total)
                {
                    return $"WaitSec {this.WaitSecTime}";
                }

                list.Add($"WaitSec {this.WaitSecTime}");
            }

            if (this.WaitForTime > TimeSpan.Zero)
            {
                if (this.WaitForTime == total)
                {
                    return $"WaitFor {this.WaitForTime}";
                }

                list.Add($"WaitFor {this.WaitForTime}");
            }

            // For example, Initial 1s and Motion 2s give "00:00:03 (Initial 00:00:01, Motion
            // 00:00:02)". When all parts are zero, the list is empty and the result is "00:00:00
            // ()".
            return $"{total} ({string.Join(", ", list)})";
        }
    }
}
