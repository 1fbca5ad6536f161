/*
 * Keeps one RecordCollection of timestamped value arrays per robot id in a concurrent dictionary.
 * Initialize must run for a robot before StoreRecord, otherwise its records are dropped without
 * error. Each stored record lands in a full list and may also feed a thinned list that keeps only
 * points where the tool position moved far or turned sharply; FinalizeRecords closes that thinned
 * list with the last sample. GetRecordedValues reads the full list and linearly interpolates
 * between the two samples around a requested time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.Trace.Core.Model;

public class RecordStore
{
    private readonly ConcurrentDictionary<Guid, RecordCollection> recordCollections = new ConcurrentDictionary<Guid, RecordCollection>();

    public void Initialize(Guid robotId, int tcpPositionOffset)
    {
        // Indexer assignment replaces any existing collection, so calling Initialize again for a
        // robot discards its earlier records.
        this.recordCollections[robotId] = new RecordCollection(tcpPositionOffset);
    }

    public void StoreRecord(Guid robotId, double timeStamp, double[] values)
    {
        // Unknown robot ids are ignored.
        if (this.recordCollections.TryGetValue(robotId, out RecordCollection? collection))
        {
            collection.Store(timeStamp, values);
        }
    }

    /// <summary>
    /// Meant for after recording stops, so each robot's thinned list ends at its final sample.
    /// </summary>
    public void FinalizeRecords()
    {
        foreach (var item in this.recordCollections)
        {
            item.Value.FinalizeRecords();
        }
    }

    public RecordCollection? GetRecords(Guid robotId)
    {
        return this.recordCollections.TryGetValue(robotId, out RecordCollection? collection)
            ? collection
            : null;
    }

    /// <summary>
    /// Liefert die zum angegebenen Zeitpunkt ausgezeichneten Werte für den angegebenen Roboter zurück.
    /// </summary>
    /// <param name="robotId">Interne ID des Roboters</param>
    /// <param name="timeStamp">Der gewünschte Zeitpunkt</param>
    /// <returns>Die aufgezeichneten Werte zum gewünschten Zeitpunkt</returns>
    ///
    /// <remarks>
    /// Diese Methode führt eine innere lineare Interpolation der Zwischenwerte durch.
    /// </remarks>
    public double[]? GetRecordedValues(Guid robotId, double timeStamp)
    {
        if (this.recordCollections.TryGetValue(robotId, out RecordCollection? collection))
        {
            // An empty collection or a negative time yields null.
            if (collection.Records.Count > 0 && timeStamp >= 0.0)
            {
                // Scans adjacent pairs in stored order and returns at the first pair that brackets
                // the time; a single record, or a time before the first or after the last, finds
                // no pair and falls through to null.
                for (var i = 0; i < (collection.Records.Count - 1); i++)
                {
                    var record_1 = collection.Records[i];
                    var record_2 = collection.Records[i + 1];

                    if (record_1.TimeStamp <= timeStamp && record_2.TimeStamp >= timeStamp)
                    {
                        // Fraction of the way from record_1 to record_2, e.g. records at 1.0 and
                        // 2.0 with a query of 1.25 give 0.25; a query equal to a record time
                        // matches the pair ending there and gives 1.0.
                        var weight = (timeStamp - record_1.TimeStamp) / (record_2.TimeStamp - record_1.TimeStamp);
                        return this.Interpolate(record_1.Values, record_2.Values, weight);
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Componentwise linear blend whose length follows left; e.g. left [10], right [20] and weight
    /// 0.25 give [12.5].
    /// </summary>
    private double[] Interpolate(double[] left, double[] right, double weight)
    {
        var result = new double[left.Length];

        for (var i = 0; i < result.Length; ++i)
        {
            result[i] = left[i] + (right[i] - left[i]) * weight;
        }

        return result;
    }

    public class RecordCollection
    {
        private readonly List<Record> records = new List<Record>();
        private readonly List<Record> filteredRecords = new List<Record>();
        /// <summary>
        /// Index of the X coordinate of the tool position inside each values array; Y and Z follow
        /// at +1 and +2.
        /// </summary>
        private readonly int tcpPositionOffset;
        /// <summary>
        /// Straight-line distance in the same units as the stored coordinates.
        /// </summary>
        private readonly double distanceThreshold = 50;
        /// <summary>
        /// 5 degrees in radians, about 0.0873.
        /// </summary>
        private readonly double angleThreshold = 5.0 / 180.0 * Math.PI;

        public IReadOnlyList<Record> Records
        {
            get
            {
                return this.records;
            }
        }

        public IReadOnlyList<Record> FilteredRecords
        {
            get
            {
                return this.filteredRecords;
            }
        }

        internal RecordCollection(int tcpPositionOffset)
        {
            this.tcpPositionOffset = tcpPositionOffset;
        }

        public void Store(double timeStamp, double[] values)
        {
            var record = new Record(timeStamp, values);
            this.records.Add(record);
            // Filtering runs on every store, so Records and FilteredRecords grow together.
            this.UpdateFilteredRecords(record);
        }

        public void FinalizeRecords()
        {
            var last = this.Records.LastOrDefault();
            if (last != null)
            {
                var lastFiltered = FilteredRecords.LastOrDefault();
                // Appends only when the last sample is newer than the last kept one, so a repeated
                // call adds nothing.
                if (lastFiltered != null && (last.TimeStamp > lastFiltered.TimeStamp))
                {
                    this.filteredRecords.Add(last);
                }
            }
        }

        private void UpdateFilteredRecords(Record nextRecord)
        {
            // The very first sample always starts the thinned list.
            if (this.filteredRecords.Count == 0)
            {
                this.filteredRecords.Add(nextRecord);
                return;
            }

            // gefiltered wird immer erst der vorletzte, 
            // jetzt ist connect_record != record_record, 
            // falsch ist z. B. connect_record == this.records[this.records.Count-2]

            if (this.records.Count > 1)
            {
                // On the second store both refer to the first sample, so the distance is 0, no
                // direction exists and nothing is added; from the third store on, records[Count-2]
                // is judged against the last kept point and the newest sample.
                var connectRecord = this.filteredRecords[this.filteredRecords.Count - 1];
                var recordRecord = this.records[this.records.Count - 2];

                if (this.IsDistanceLargerThanThreshold(connectRecord.Values, recordRecord.Values) ||
                    this.IsAngleLargerThanThreshold(connectRecord.Values, recordRecord.Values, nextRecord.Values))
                {
                    this.filteredRecords.Add(recordRecord);
                }
            }
        }

        /// <summary>
        /// Compares the Euclidean distance between the two tool positions with 50; e.g. a move of
        /// (30, 40, 0) has length exactly 50 and does not exceed it.
        /// </summary>
        private bool IsDistanceLargerThanThreshold(double[] pos_1, double[] pos_2)
        {
            var dx = pos_2[this.tcpPositionOffset + 0] - pos_1[this.tcpPositionOffset + 0];
            var dy = pos_2[this.tcpPositionOffset + 1] - pos_1[this.tcpPositionOffset + 1];
            var dz = pos_2[this.tcpPositionOffset + 2] - pos_1[this.tcpPositionOffset + 2];
            var distance_sqr = dx * dx + dy * dy + dz * dz;
            return Math.Sqrt(distance_sqr) > this.distanceThreshold;
        }

        private bool IsAngleLargerThanThreshold(double[] pos_1, double[] pos_2, double[] pos_3)
        {
            // Compares the direction from pos_1 to pos_2 with that from pos_2 to pos_3; if either
            // segment is too short to have a direction, the test reports false.
            var normal_1 = this.Normal(pos_1, pos_2);

            if (normal_1 != null)
            {
                var normal_2 = this.Normal(pos_2, pos_3);

                if (normal_2 != null)
                {
                    var angle = this.Angle(normal_1, normal_2);

                    return angle > this.angleThreshold;
                }
            }

            return false;
        }

        /// <summary>
        /// Unit direction vector between the two tool positions, or null when they lie within 0.001
        /// of each other, which keeps the division defined.
        /// </summary>
        private double[]? Normal(double[] pos_1, double[] pos_2)
        {
            var dx = pos_2[this.tcpPositionOffset + 0] - pos_1[this.tcpPositionOffset + 0];
            var dy = pos_2[this.tcpPositionOffset + 1] - pos_1[this.tcpPositionOffset + 1];
            var dz = pos_2[this.tcpPositionOffset + 2] - pos_1[this.tcpPositionOffset + 2];
            var distance_sqr = dx * dx + dy * dy + dz * dz;
            var distance = Math.Sqrt(distance_sqr);

            if (distance > 0.001)
            {
                return new double[] { dx / distance, dy / distance, dz / distance };
            }

            return null;
        }

        private double Angle(double[] normal_1, double[] normal_2)
        {
            var dotProduct = 0.0;

            for (var i = 0; i < 3; ++i)
            {
                dotProduct += normal_1[i] * normal_2[i];
            }

            // For unit vectors the dot product is the cosine of the angle, so Acos gives 0 to π
            // radians; e.g. (1,0,0) and (0,1,0) give π/2, well above the 5 degree threshold.
            return Math.Acos(dotProduct);
        }

        public record Record(double TimeStamp, double[] Values);
    }
}
