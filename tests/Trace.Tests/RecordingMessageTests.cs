/*
 * Sends recorded values through the shared messenger into a record store, as a registered
 * ValuesRecorded recipient would. It then checks what the store keeps after finalizing, which
 * samples survive thinning and how values between samples are interpolated. The recipient is
 * registered and the robot initialized before any send. It is unregistered in finally because the
 * messenger is static state shared by every user.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Landalia.Trace.Core;
using Landalia.Trace.Core.Message;
using Landalia.Trace.Core.Model;
using Xunit;

namespace Trace.Tests
{
    public class RecordingMessageTests
    {
        // Receives recorded values the way the diagram view model does: straight into a record store.
        public class Recorder : IRecipient<ValuesRecorded>
        {
            public readonly RecordStore Store = new RecordStore();

            /// <summary>
            /// Forwards robot id, time stamp and values unchanged; the store decides per robot
            /// whether to keep them.
            /// </summary>
            public void Receive(ValuesRecorded message) => Store.StoreRecord(message.RobotId, message.TimeStamp, message.Values);
        }

        [Fact]
        public void RecordedValuesSentThroughTheMessengerAreStoredThinnedAndInterpolated()
        {
            var robot = Guid.NewGuid();
            var recorder = new Recorder();
            Constants.Messenger.Register<ValuesRecorded>(recorder);
            recorder.Store.Initialize(robot, 1);
            try
            {
                // Sent for a different robot that was never initialized; the count of six below
                // shows that nothing from it lands under this robot.
                ValuesRecorded.Send(Constants.Messenger, Guid.NewGuid(), 0.0, new[] { 9.0, 9.0, 9.0, 9.0 });
                // values: one leading value, then TCP x, y, z at offset 1
                var path = new[] { (0, 0), (10, 0), (20, 0), (20, 10), (20, 100), (20, 200) };
                for (var t = 0; t < path.Length; t++)
                {
                    // At time t the values are 2t, then x and y from the path, then 0, so the time
                    // stamps run from 0 to 5.
                    ValuesRecorded.Send(Constants.Messenger, robot, t, new double[] { t * 2, path[t].Item1, path[t].Item2, 0 });
                }
                // Thinning happens in this call, so FilteredRecords is only checked after it.
                recorder.Store.FinalizeRecords();
            }
            finally
            {
                Constants.Messenger.Unregister<ValuesRecorded>(recorder);
            }

            var records = recorder.Store.GetRecords(robot);
            Assert.Equal(6, records.Records.Count);
            // kept: the start, the corner (angle), the far point (distance) and the last sample
            Assert.Equal(new[] { 0.0, 2.0, 4.0, 5.0 }, records.FilteredRecords.Select(r => r.TimeStamp));

            // At 1.5, halfway between t=1 (2, 10, 0, 0) and t=2 (4, 20, 0, 0), linear
            // interpolation gives (3, 15, 0, 0).
            Assert.Equal(new[] { 3.0, 15.0, 0.0, 0.0 }, recorder.Store.GetRecordedValues(robot, 1.5));
            // Times after the last sample (5) or before the first (0) give null rather than an
            // extrapolated value, and an unknown robot has no records at all.
            Assert.Null(recorder.Store.GetRecordedValues(robot, 5.5));
            Assert.Null(recorder.Store.GetRecordedValues(robot, -1.0));
            Assert.Null(recorder.Store.GetRecords(Guid.NewGuid()));
        }
    }
}
