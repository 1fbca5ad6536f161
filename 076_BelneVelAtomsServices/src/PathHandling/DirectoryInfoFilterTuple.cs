/*
 * Pairs a directory with a filter string; the constructor stores both exactly as given, without
 * checks, and they cannot be changed from outside afterwards.
 */
using System;
using System.IO;

namespace BelneVel.AtomsServices.PathHandling
{
    /// <summary>
    /// Tuple<DirectoryInfo, string> 
    /// </summary>
    public class DirectoryInfoFilterTuple
    {
        public DirectoryInfo DirectoryInfo { get; private set; }
        public string Filter { get; private set; }


        public DirectoryInfoFilterTuple(DirectoryInfo directoryInfo, string filter)
        {
            DirectoryInfo = directoryInfo;
            Filter = filter;
        }
    }
}
