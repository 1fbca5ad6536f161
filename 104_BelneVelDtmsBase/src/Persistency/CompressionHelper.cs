/*
 * Packs a directory tree into one binary stream of per-file records and restores it, with gzip
 * helpers for byte arrays and a reversible in-place byte transform. Each record is a relative
 * path, attributes, three UTC tick values, the original length and a gzipped payload.
 * UnzipDirectory reads the fields in exactly that order until the stream ends. Normalize and
 * Denormalize invert each other when both receive the same two vectors.
 */
using System;
using System.IO;
using System.IO.Compression;

using BelneVel.CoreUtil.IO;

namespace BelneVel.Dtms.Base.Persistency
{
  public static class CompressionHelper
  {
    /// <summary>
    /// Subdirectories are written before the current directory's files, so deeper files come first;
    /// baseDirectory stays fixed across the recursion.
    /// </summary>
    private static void ZipDirectory(string directory, string baseDirectory, BinaryWriter zipFile)
    {
      foreach (var subDir in Directory.GetDirectories(directory))
      {
        ZipDirectory(subDir, baseDirectory, zipFile);
      }

      foreach (var fileName in Directory.GetFiles(directory))
      {
        // Drops the trimmed base plus one separator: base "data/" trims to "data" (4 chars), so
        // "data/sub/x.bin" becomes "sub/x.bin".
        string relativePath = fileName.Substring(baseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1);

        using (MemoryStream ms = new MemoryStream())
        {
          int size;
          // Disposing the gzip stream at the end of this block flushes its compressed tail into ms
          // before ToArray runs.
          using (GZipStream gzipStream = new GZipStream(ms, CompressionMode.Compress))
          using (FileStream file = File.OpenRead(fileName))
          {
            size = (int)file.Length;
            byte[] buffer = new byte[size];
            file.Read(buffer, 0, size);
            gzipStream.Write(buffer, 0, size);
          }
          ms.Close();

          // The field order and types here must match the reads in UnzipDirectory: string, int32,
          // three int64, int32, then the byte array.
          zipFile.Write(relativePath);
          zipFile.Write((int)File.GetAttributes(fileName));
          zipFile.Write(File.GetCreationTimeUtc(fileName).Ticks);
          zipFile.Write(File.GetLastAccessTimeUtc(fileName).Ticks);
          zipFile.Write(File.GetLastWriteTimeUtc(fileName).Ticks);
          zipFile.Write(size);

          StreamHelper.WriteByteArray(zipFile, ms.ToArray());
        }
      }
    }

    public static void ZipDirectory(string directory, BinaryWriter zipFile)
    {
      ZipDirectory(directory, directory, zipFile);
    }

    private static string GetTargetPath(string directory, string fileName)
    {
      string baseDir = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
      // The trailing separator stops a sibling such as "out2" from passing as inside "out"; an
      // entry that resolves outside the base raises InvalidDataException.
      string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
      string target = Path.GetFullPath(Path.Combine(baseDir, fileName));
      if (!target.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
        throw new InvalidDataException("Archive entry '" + fileName + "' lies outside the target directory.");
      return target;
    }

    public static void UnzipDirectory(Stream zipFile, string directory)
    {
      // Disposing br also closes zipFile. The loop needs a seekable stream, because it reads
      // Position and Length.
      using (BinaryReader br = new BinaryReader(zipFile))
      while (zipFile.Position < zipFile.Length)
      {
        string fileName = br.ReadString();
        string dstFileName = GetTargetPath(directory, fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(dstFileName));

        FileAttributes attributes = (FileAttributes)br.ReadInt32();
        long ticksCreated = br.ReadInt64();
        long ticksLastAccess = br.ReadInt64();
        long ticksLastWrite = br.ReadInt64();
        int size = br.ReadInt32();
        
        // unzip bytes to file
        using (FileStream targetFile = File.OpenWrite(dstFileName))
        {
          byte[] buffer = StreamHelper.ReadByteArray(br).Unzip();
          // Only size bytes are written. SetLength cuts off any longer old content, which
          // OpenWrite does not truncate.
          targetFile.Write(buffer, 0, size);
          targetFile.SetLength(size);
        }

        // Attributes and times are set after the write stream closes, so closing it cannot
        // overwrite the restored last-write time.
        File.SetAttributes(dstFileName, attributes);
        File.SetCreationTimeUtc(dstFileName, new DateTime(ticksCreated));
        File.SetLastAccessTimeUtc(dstFileName, new DateTime(ticksLastAccess));
        File.SetLastWriteTimeUtc(dstFileName, new DateTime(ticksLastWrite));
      }
    }

    /// <summary>
    /// Zips the data using gzip algoritm.
    /// </summary>
    public static byte[] Zip(this byte[] data)
    {
      using (var s = new MemoryStream())
      {
        using (var gzipStream = new GZipStream(s, CompressionMode.Compress))
        {
          // Closing the gzip stream writes its footer first, and ToArray still works after the
          // MemoryStream is closed.
          gzipStream.Write(data, 0, data.Length);
          gzipStream.Close();
        }
        s.Close();
        return s.ToArray();
      }
    }

    public static byte[] Unzip(this byte[] data)
    {
      using (var mt = UnzipAsMemoryStream(data))
      {
        return mt.ToArray();
      }
    }

    /// <summary>
    /// Decompresses in 4096-byte chunks into a new stream rewound to 0. The input wrappers are
    /// disposed here, and the caller owns the returned stream.
    /// </summary>
    public static MemoryTributary UnzipAsMemoryStream(this byte[] data)
    {
      using (var memoryTributary = new MemoryTributary(data))
      using (var gzipStream = new GZipStream(memoryTributary, CompressionMode.Decompress))
      {
        int r;
        const int streamSize = 4096;
        var buffer = new byte[streamSize];
        var output = new MemoryTributary();

        while ((r = gzipStream.Read(buffer, 0, streamSize)) != 0)
        {
          output.Write(buffer, 0, r);
        }

        gzipStream.Close();
        output.Position = 0;
        return output;
      }
    }

    /// <summary>
    /// XORs data in place with vector repeated cyclically: with a length-5 array and a length-2
    /// vector, the indexes used are 0,1,0,1,0. Applying it twice restores the data.
    /// </summary>
    private static void Adopt(byte[] data, byte[] vector)
    {
      long u1 = data.Length;
      int u2 = vector.Length;
      long i = 0;
      long j = 0;
      while (i < u1)
      {
        if (j == u2)
          j = 0;
        data[i] ^= vector[j];
        i++;
        j++;
      }
    }

    /// <summary>
    /// Applies the XOR first, then adds vector2 starting from the last byte and walking backwards;
    /// each byte sum wraps modulo 256.
    /// </summary>
    internal static void Normalize(byte[] data, byte[] vector1, byte[] vector2)
    {
      Adopt(data, vector1);
      int u2 = vector2.Length;
      long i = data.Length - 1;
      long j = 0;
      while (i >= 0)
      {
        if (j == u2)
          j = 0;
        data[i] += vector2[j];
        i--;
        j++;
      }
    }

    /// <summary>
    /// Undoes Normalize in reverse order: it subtracts vector2 with the same backward walk so each
    /// byte meets the same entry, then reapplies the XOR.
    /// </summary>
    internal static void Denormalize(byte[] data, byte[] vector1, byte[] vector2)
    {
      int u2 = vector2.Length;
      long i = data.Length - 1;
      long j = 0;
      while (i >= 0)
      {
        if (j == u2)
          j = 0;
        data[i] -= vector2[j];
        i--;
        j++;
      }
      Adopt(data, vector1);
    }
  }
}
