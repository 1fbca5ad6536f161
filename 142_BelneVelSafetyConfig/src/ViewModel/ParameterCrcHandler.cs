/*
 * Computes a CRC32 fingerprint of the parameter set and formats it as hex. GetParameterCrc writes
 * the conglomerate and internal conglomerate bitstreams into one memory stream, then each
 * parameter's encoded value in index order. It hashes the buffered bytes and merges that result
 * into the accumulator it returns. GetParameterCrcFormatted wraps this and turns the integer into
 * an eight-character uppercase hex string. Changing the write order or any encoding changes the
 * checksum.
 */
using BelneVel.CoreUtil.IO.Compression.Zlib;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace BelneVel.SafetyConfig.ViewModel
{
	public static class ParameterCrcHandler
	{
		public static string GetParameterCrcFormatted(IDevUsersettingsRepository parameterInfoRepository,
			IParameterValueRepository parameterValueRepository)
		{
			if (parameterInfoRepository == null)
			{
				throw new ArgumentNullException(nameof(parameterInfoRepository));
			}
			if (parameterValueRepository == null)
			{
				throw new ArgumentNullException(nameof(parameterValueRepository));
			}

			// BitConverter.GetBytes uses machine byte order, so on little-endian hardware a CRC of
			// 0x12345678 formats as "78563412", not "12345678".
			return ConvertToHexString(BitConverter.GetBytes(GetParameterCrc(parameterInfoRepository, parameterValueRepository)))
				.ToUpperInvariant(); // Only to ensure. Should be already in uppercase!
		}

		public static int GetParameterCrc(IDevUsersettingsRepository parameterInfoRepository,
			IParameterValueRepository parameterValueRepository)
		{
			if (parameterInfoRepository == null)
			{
				throw new ArgumentNullException(nameof(parameterInfoRepository));
			}
			if (parameterValueRepository == null)
			{
				throw new ArgumentNullException(nameof(parameterValueRepository));
			}

			var crc32 = new CRC32();
			using (var memoryStream = new MemoryStream())
			{
				IncludeBitstreamsInStream(memoryStream, parameterInfoRepository);
				IncludeParametersInStream(memoryStream, parameterInfoRepository.GetAllSortedByIndex(), parameterValueRepository?.GetAll());
				CalculateCrcAndCombineWithTargetCrc(memoryStream, crc32);
			}
			return crc32.Crc32Result;
		}


		private static string ConvertToHexString(byte[] byteArray)
		{
			if (byteArray == null)
			{
				throw new ArgumentNullException(nameof(byteArray));
			}
			if (byteArray.Length == 0)
			{
				throw new ArgumentException($"Argument '{nameof(byteArray)}' must have at least one element!");
			}

			var hex = new StringBuilder(byteArray.Length * 2);
			foreach (var b in byteArray)
			{
				// The "x2" format pads each byte to two lowercase digits, so 0x0A becomes "0a".
				// The final ToUpperInvariant turns it into "0A".
				hex.AppendFormat("{0:x2}", b);
			}
			return hex.ToString().ToUpperInvariant();
		}

		private static void IncludeBitstreamsInStream(MemoryStream memoryStream, IDevUsersettingsRepository parameterInfoRepository)
		{
			var bitstreamInfos = parameterInfoRepository.GetBitstreamInfos();
			// Only the first ByteLength bytes of the encoded Data are written. If ByteLength is
			// larger than that encoding, MemoryStream.Write throws an ArgumentException.
			var bitstreamConglo = BitConverter.GetBytes(bitstreamInfos[BitstreamType.Conglomerate].Data);
			memoryStream.Write(bitstreamConglo, 0, bitstreamInfos[BitstreamType.Conglomerate].ByteLength);
			var bitstreamIn = BitConverter.GetBytes(bitstreamInfos[BitstreamType.InternalConglomerate].Data);
			memoryStream.Write(bitstreamIn, 0, bitstreamInfos[BitstreamType.InternalConglomerate].ByteLength);
		}

		private static void IncludeParametersInStream(MemoryStream memoryStream, System.Linq.IOrderedEnumerable<IParameterInfo> sortedInfos, System.Collections.Generic.IList<IParameterValue> allParameters)
		{
			foreach (IParameterInfo parameterInfo in sortedInfos)
			{
				// This is a linear scan per parameter. If two values share an Id, the first one
				// wins. A parameter described in the info repository but absent from the value
				// list aborts the whole CRC.
				var parameterValue = allParameters.FirstOrDefault(ap => ap.ParameterId.Equals(parameterInfo.Id));
				if (parameterValue == null)
				{
					throw new ArgumentException($"No parameter found with Id '{parameterInfo.Id}'!");
				}

				byte[] paraByte = ParameterValueConverter.CreateBufferFromValue(parameterInfo, parameterValue.Value);
				memoryStream.Write(paraByte, 0, paraByte.Length);
			}
		}

		private static void CalculateCrcAndCombineWithTargetCrc(MemoryStream memoryStream, CRC32 targetCrc32)
		{
			// The writes leave Position at the end of the stream, so it is rewound to make the CRC
			// read every written byte.
			memoryStream.Position = 0;
			var dataCrc32 = new CRC32();
			int contentCrc = dataCrc32.GetCrc32(memoryStream);
			// The stream length is passed as an int. Combining needs both the content CRC and the
			// number of bytes it covers.
			targetCrc32.Combine(contentCrc, (int)memoryStream.Length);
		}
	}
}
