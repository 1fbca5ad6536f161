/*
 * For every safety path of the controller, emits a connection named after the end node, whose
 * chain is a hex string. The string is two CRC bytes followed by the safety IDs of the nodes after
 * the start node. The connections replace the model's list, and the model is enqueued as a
 * Development file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.DeploymentPackage;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.CodeGeneration.Helper;
using BelneVel.RoboTeam.FileModel;
using ExternalFileAdditionType = BelneVel.Atoms.Device.ExternalFileAdditionType;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public class ConnectionChainGenerationAction : CompleteFileGenerator, ICodeGenerationAction
	{
		private const int connectionChainCrcSize = 2;
		private const int connectionChainLength = 7;

		private readonly ConnectionChain connectionChain;

		public ConnectionChainGenerationAction(ConnectionChain connectionChain, Queue buildResults) : base(buildResults, "Config:\\User\\Common\\connectionchain.xml")
		{
			this.connectionChain = connectionChain;
		}

		public void Execute(Controller controller)
		{
			var connections = new List<Connection>();
			foreach (var safetyPath in controller.SafetyConfiguration.SafetyPaths)
			{
				var connection = new Connection
				{
					name = safetyPath.EndNode.DeviceDescription.Name
				};
				var chain = GetChain(safetyPath);
				// The CRC covers all seven slots of the chain, including the zero padding, and its
				// bytes are reversed before being placed first.
				var crc = chain.GetCrc16Bytes(0, chain.Length).Reverse().ToArray();
				// A path of three controllers gives two IDs and a four-byte array; with reversed
				// CRC bytes 0x12, 0x34 and IDs 5 and 7, the chain becomes "12340507".
				var chainLength = safetyPath.CompletePath.Count() - 1;
				var connectionchain = new byte[chainLength + connectionChainCrcSize];
				crc.CopyTo(connectionchain, 0);
				chain.ToList().CopyTo(0, connectionchain, connectionChainCrcSize, chainLength);
				// BitConverter produces "12-34-05-07"; the dashes are removed.
				var hexString = BitConverter.ToString(connectionchain);
				connection.chain = hexString.Replace("-", string.Empty);
				connections.Add(connection);
			}
			connectionChain.Connection = connections.ToArray();
			AddToBuildResults(connectionChain, true, ExternalFileAdditionType.Development);
		}

		private static byte[] GetChain(SafetyPath safetyPath)
		{
			// There are exactly seven slots: unused ones stay zero, and more than seven non-start
			// nodes would run past the array.
			var ids = new byte[connectionChainLength];
			var current = 0;
			foreach (var controller in safetyPath.CompletePath)
			{
				// Compares by reference and skips the start node wherever it appears; an ID
				// outside 0–255 makes Convert.ToByte throw.
				if (controller != safetyPath.StartNode)
				{
					ids[current] = Convert.ToByte(controller.SafetyConfiguration.SafetyId);
					current++;
				}
			}
			return ids;
		}
	}
}
