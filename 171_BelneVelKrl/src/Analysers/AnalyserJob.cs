/*
 * Represents one queued request for a background analyser to analyse one file, and carries the
 * parsed Module to hand over when the request runs. Equality and hashing use only the analyser Id
 * and FilePath. A HashSet of jobs therefore holds at most one pending request per analyser and
 * file, whatever Module each request carries.
 */
using System;

namespace BelneVel.Krl.Analysers
{
    class AnalyserJob
    {
        public AnalyserJob(BackgroundAnalyser analyser, string filePath)
        {
            Analyser = analyser;
            FilePath = filePath;
            // Id is copied once from the analyser, so equality keeps the Id the job was created
            // with even if Analyser is later reassigned.
            Id = analyser.Id;
        }

        public BackgroundAnalyser Analyser { get; set; }
        public string FilePath { get; set; }
        public Module Module { get; set; }
        public string Id { get; private set; }

        public static bool operator ==(AnalyserJob left, AnalyserJob right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AnalyserJob left, AnalyserJob right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AnalyserJob)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Id != null ? Id.GetHashCode() : 0) * 397) ^ (FilePath != null ? FilePath.GetHashCode() : 0);
            }
        }

        protected bool Equals(AnalyserJob other)
        {
            return string.Equals(Id, other.Id) && string.Equals(FilePath, other.FilePath);
        }
    }
}
