/*
 * Keeps a TCP client's copies of a device's input and output process images in step with the
 * device. Connect starts three threads: Update polls with fixed request frames, Send drains a
 * queue of input image copies filled by SetInputValue or CommitTransaction, and Receive parses
 * replies into the images and raises SignalsChanged. Each image array begins with a four-byte
 * header, so a bit offset maps to byte (bit >> 3) plus a header shift, and to a bit mask. When a
 * send or receive throws a SocketException, the private Connect rebuilds and reconnects the socket
 * while other callers wait on socketLock.
 */
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BelneVel.Dtms.DevIO
{
	public class DevIOClient
	{
		/// <summary>
		/// Single-bit masks indexed by bit position 0 to 7: or sets the bit and and clears it. For
		/// example, bit 2 uses 0x04 to set and 0xFB to clear.
		/// </summary>
		private readonly byte[] or = new byte[] { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
		private readonly byte[] and = new byte[] { 0xFE, 0xFD, 0xFB, 0xF7, 0xEF, 0xDF, 0xBF, 0x7F };

		/// <summary>
		/// Fixed request frames that the Update loop sends as they are; replies are told apart by
		/// the command word in their first two bytes.
		/// </summary>
		private readonly byte[] REQ_PROC_IMG_IN = new byte[] { 0x02, 0x00, 0x00, 0x00 };
		private readonly byte[] REQ_PROC_IMG_OUT = new byte[] { 0x03, 0x00, 0x00, 0x00 };
		private readonly byte[] REQ_CONFIG_VIODRV = new byte[] { 0x08, 0x00, 0x00, 0x00 };

		/// <summary>
		/// socketLock guards socket replacement and isConnecting; each image has its own lock, so
		/// readers of one image never wait on the other.
		/// </summary>
		private readonly object socketLock = new object();
		private readonly object inputImageLock = new object();
		private readonly object outputImageLock = new object();

		private Socket socket = null;
		private byte[] inputImage = null;
		private byte[] outputImage = null;
		/// <summary>
		/// Send(byte[]) and the Send thread also use this queue as the monitor for Wait and Pulse.
		/// </summary>
		private Queue<byte[]> sendQueue = new Queue<byte[]>();
		private Thread updateThread = null;
		private Thread receiveThread = null;
		private Thread sendThread = null;

		private IPAddress ipAddress;
		private ushort port;
		private ushort updateInterval;
		private uint inputImageOffset;
		private uint outputImageOffset;
		private bool isConnected = false;
		private string state;
		/// <summary>
		/// While set, SetInputValue changes only the local image, and nothing is queued until
		/// CommitTransaction.
		/// </summary>
		private bool inTransaction = false;
		private bool isConnecting = false;

		internal bool IsConnected
		{
			get { return this.isConnected; }
			private set
			{
				if (this.isConnected != value)
				{
					this.isConnected = value;
					OnConnectionChanged();
				}
			}
		}

		public string State
		{
			get { return this.state; }
			set
			{
				if (this.state != value)
				{
					this.state = value;
					OnStateChanged();
				}
			}
		}

		public event SignalsChangedEventHandler SignalsChanged;
		public event ConnectionChangedEventHandler ConnectionChanged;
		public event StateChangedEventHandler StateChanged;

		/// <summary>
		/// Offsets are stored as 4 minus the given value, so a given offset of 0 skips the
		/// four-byte header: bit 10 then maps to byte 1 + 4 = 5 with mask 0x04. The socket created
		/// here is not connected yet; the private Connect connects it once a thread's socket call
		/// throws.
		/// </summary>
		internal void Connect(IPAddress ipAddress, ushort port, ushort updateInterval, uint inputImageOffset, uint outputImageOffset)
		{
			lock (this)
			{
				// A fresh queue is needed because Disconnect sets the queue to null.
				this.sendQueue = new Queue<byte[]>();

				this.State = string.Empty;
				this.ipAddress = ipAddress;
				this.port = port;
				this.updateInterval = updateInterval;
				this.inputImageOffset = 4 - inputImageOffset;
				this.outputImageOffset = 4 - outputImageOffset;

				this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

				this.receiveThread = new Thread(new ThreadStart(this.Receive));
				this.receiveThread.Start();
				this.updateThread = new Thread(new ThreadStart(this.Update));
				this.updateThread.Start();
				this.sendThread = new Thread(new ThreadStart(this.Send));
				this.sendThread.Start();
			}
		}

		/// <summary>
		/// The threads are stopped before the socket is closed. Setting socket to null also makes a
		/// running private Connect loop stop at its null check. Clearing the images makes the
		/// getters return false, and the next Connect relearns the image sizes.
		/// </summary>
		internal void Disconnect()
		{
			lock (this)
			{
				if ((this.updateThread != null) && this.updateThread.IsAlive)
				{
					this.updateThread.Abort();
				}
				this.updateThread = null;

				if ((this.sendThread != null) && this.sendThread.IsAlive)
				{
					this.sendThread.Abort();
				}
				this.sendThread = null;

				if ((this.receiveThread != null) && this.receiveThread.IsAlive)
				{
					this.receiveThread.Abort();
				}
				this.receiveThread = null;

				lock (this.socketLock)
				{
					if ((this.socket != null) && this.socket.Connected)
					{
						this.socket.Close();
					}
					this.socket = null;
				}

				this.inputImage = null;
				this.outputImage = null;
				this.sendQueue = null;
				// Raises ConnectionChanged only if the client was connected.
				this.IsConnected = false;
			}
		}

		/// <summary>
		/// The queued frame is a copy, so it keeps the bit values from the moment it was queued
		/// even if later SetInputValue calls change inputImage.
		/// </summary>
		private static byte[] Clone(byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}

			byte[] clone = new byte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
			{
				clone[i] = bytes[i];
			}

			return clone;
		}

		/// <summary>
		/// Does nothing when the input image size is not yet known, when the byte lies past the
		/// image, or when the bit already has the wanted value, so no frame is queued for a no-op.
		/// Otherwise it flips the bit and, outside a transaction, queues a copy of the whole image,
		/// header included.
		/// </summary>
		internal void SetInputValue(uint bitOffset, bool value)
		{
			lock (this.inputImageLock)
			{
				if (this.inputImage == null)
				{
					return;
				}

				uint byteOffset = (bitOffset >> 3) + this.inputImageOffset;
				if (byteOffset >= this.inputImage.Length)
				{
					return;
				}

				uint offset = bitOffset & 0b0111;
				if (((this.inputImage[byteOffset] & this.or[offset]) != 0) == value)
				{
					return;
				}

				if (value)
				{
					this.inputImage[byteOffset] |= this.or[offset];
				}
				else
				{
					this.inputImage[byteOffset] &= this.and[offset];
				}

				if (!this.inTransaction)
				{
					this.Send(Clone(this.inputImage));
				}
			}
		}

		/// <summary>
		/// Returns false both for a cleared bit and when the output image is unknown or the offset
		/// is out of range.
		/// </summary>
		internal bool GetOutputValue(uint bitOffset)
		{
			lock (this.outputImageLock)
			{
				if (this.outputImage == null)
				{
					return false;
				}

				uint byteOffset = (bitOffset >> 3) + this.outputImageOffset;
				if (byteOffset >= this.outputImage.Length)
				{
					return false;
				}

				uint offset = bitOffset & 0b0111;

				return (this.outputImage[byteOffset] & this.or[offset]) != 0;
			}
		}

		internal bool GetInputValue(uint bitOffset)
		{
			lock (this.inputImageLock)
			{
				if (this.inputImage == null)
				{
					return false;
				}

				uint byteOffset = (bitOffset >> 3) + this.inputImageOffset;
				if (byteOffset >= this.inputImage.Length)
				{
					return false;
				}

				uint offset = bitOffset & 0b0111;

				return (this.inputImage[byteOffset] & this.or[offset]) != 0;
			}
		}

		internal void BeginTransaction()
		{
			this.inTransaction = true;
		}

		/// <summary>
		/// Queues one copy that carries every change made since BeginTransaction, and clears the
		/// flag under the input lock only after queuing.
		/// </summary>
		internal void CommitTransaction()
		{
			lock (this.inputImageLock)
			{
				this.Send(Clone(this.inputImage));
				this.inTransaction = false;
			}
		}

		private void Send(byte[] message)
		{
			lock (this.sendQueue)
			{
				this.sendQueue.Enqueue(message);
				Monitor.Pulse(this.sendQueue);
			}
		}

		/// <summary>
		/// Waits only when the queue is empty. Each message goes through InternalSend, which blocks
		/// until the message is sent.
		/// </summary>
		private void Send()
		{
			while (true)
			{
				byte[] message;

				lock (this.sendQueue)
				{
					if (this.sendQueue.Count == 0)
					{
						Monitor.Wait(this.sendQueue);
					}

					message = this.sendQueue.Dequeue();
				}

				this.InternalSend(message);
			}
		}

		/// <summary>
		/// Until a configuration reply has sized the output image, each round asks for the
		/// configuration, and after that for the output image. It asks for the input image only
		/// until the first input reply has created inputImage. The sleep is in milliseconds.
		/// </summary>
		private void Update()
		{
			while (true)
			{
				if (this.outputImage == null)
				{
					this.InternalSend(this.REQ_CONFIG_VIODRV);
				}
				else
				{
					this.InternalSend(this.REQ_PROC_IMG_OUT);
				}

				if (this.inputImage == null)
				{
					this.InternalSend(this.REQ_PROC_IMG_IN);
				}

				Thread.Sleep(this.updateInterval);
			}
		}

		/// <summary>
		/// Each Receive call is handled as one frame: bytes 0-1 hold the command and bytes 2-3 the
		/// payload length, both little-endian. For example, 02 01 10 00 gives command 0x102 and
		/// length 16, so at least 20 bytes must have arrived. Short reads and unknown commands are
		/// dropped.
		/// </summary>
		private void Receive()
		{
			byte[] receiveBuffer = new byte[1024];

			while (true)
			{
				try
				{
					int received = this.socket.Receive(receiveBuffer);

					if (received < 4)
					{
						// garbage
						continue;
					}

					ushort length = (ushort)(((receiveBuffer[3] << 8) | receiveBuffer[2]));
					if (received < (4 + length))
					{
						// garbage
						continue;
					}

					ushort command = (ushort)((receiveBuffer[1] << 8) | receiveBuffer[0]);

					switch (command)
					{
						case 0x102:
							this.ProcessInputImage(receiveBuffer);
							break;

						case 0x103:
							this.ProcessOutputImage(receiveBuffer);
							break;

						case 0x108:
							this.ProcessConfiguration(receiveBuffer);
							break;
					}
				}
				catch (SocketException ex)
				{
					this.State = ex.Message;
					this.Connect();
				}
			}
		}

		/// <summary>
		/// Creates the output image only once, sized from bytes 6-7 plus four header bytes; later
		/// configuration replies change nothing.
		/// </summary>
		private void ProcessConfiguration(byte[] buffer)
		{
			if (buffer.Length < 10)
			{
				return;
			}

			bool changed = false;

			lock (this.outputImageLock)
			{
				if (this.outputImage == null)
				{
					int outputImageSize = ((buffer[7] << 8) | buffer[6]) + 4;

					this.outputImage = new byte[outputImageSize];

					changed = true;
				}
			}

			// The event is raised outside the lock, so handlers run without holding the image
			// lock.
			if (changed && (this.SignalsChanged != null))
			{
				this.SignalsChanged(this, new SignalsChangedEventHandlerArgs() { SignalType = signalType.output });
			}
		}

		/// <summary>
		/// On the first reply it sizes the input image from the reply's length field plus 4 header
		/// bytes and writes its own header, with bytes 0-1 as a fixed command word that goes out
		/// when the image is sent. It then copies payload bytes from index 4 wherever they differ,
		/// and raises SignalsChanged if the image was created or any byte changed.
		/// </summary>
		private void ProcessInputImage(byte[] buffer)
		{
			bool changed = false;

			lock (this.inputImageLock)
			{
				if (this.inputImage == null)
				{
					int inputImageSize = ((buffer[3] << 8) | buffer[2]) + 4;

					this.inputImage = new byte[inputImageSize];

					this.inputImage[0] = 0x09;
					this.inputImage[1] = 0x00;
					this.inputImage[2] = buffer[2];
					this.inputImage[3] = buffer[3];

					changed = true;
				}

				for (int i = 4; (i < this.inputImage.Length) && (i < buffer.Length); i++)
				{
					if (buffer[i] != this.inputImage[i])
					{
						changed = true;

						this.inputImage[i] = buffer[i];
					}
				}
			}

			if (changed && (this.SignalsChanged != null))
			{
				this.SignalsChanged(this, new SignalsChangedEventHandlerArgs() { SignalType = signalType.input });
			}
		}

		/// <summary>
		/// Replies that arrive before a configuration reply has created outputImage are ignored.
		/// </summary>
		private void ProcessOutputImage(byte[] buffer)
		{
			bool changed = false;

			lock (this.outputImageLock)
			{
				if (this.outputImage == null)
				{
					return;
				}

				for (int i = 4; (i < this.outputImage.Length) && (i < buffer.Length); i++)
				{
					if (buffer[i] != this.outputImage[i])
					{
						changed = true;

						this.outputImage[i] = buffer[i];
					}
				}
			}

			if (changed && (this.SignalsChanged != null))
			{
				this.SignalsChanged(this, new SignalsChangedEventHandlerArgs() { SignalType = signalType.output });
			}
		}

		/// <summary>
		/// Retries until the send succeeds and reconnects after each SocketException, so the Update
		/// and Send threads stay blocked while the device cannot be reached. A null message is
		/// ignored.
		/// </summary>
		private void InternalSend(byte[] message)
		{
			if (message == null)
			{
				return;
			}

			while (true)
			{
				try
				{
					this.socket.Send(message);
					break;
				}
				catch (SocketException ex)
				{
					this.State = ex.Message;
					this.Connect();
				}
			}
		}

		/// <summary>
		/// Only one thread reconnects at a time. A thread that finds isConnecting set waits on
		/// socketLock until the reconnecting thread pulses, then returns so its caller's loop
		/// retries. Each pass stops if Disconnect has cleared the socket and finishes once the
		/// socket reports Connected. Otherwise it builds a new socket with 2-second timeouts and
		/// connects outside the lock. A successful connect is confirmed on the next pass; a failed
		/// one sets State and waits 2 seconds.
		/// </summary>
		private void Connect()
		{
			lock (this.socketLock)
			{
				if (this.isConnecting)
				{
					Monitor.Wait(this.socketLock);
					return;
				}

				this.isConnecting = true;
			}

			while (true)
			{
				try
				{
					lock (this.socketLock)
					{
						this.isConnecting = true;

						if (this.socket == null)
						{
							this.isConnecting = false;
							Monitor.PulseAll(this.socketLock);
							break;
						}

						if (this.socket.Connected)
						{
							this.isConnecting = false;
							this.IsConnected = true;
							this.State = "DevIOClient_Connected";
							Monitor.PulseAll(this.socketLock);
							break;
						}

						this.IsConnected = false;
						this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
						this.socket.SendTimeout = 2000;
						this.socket.ReceiveTimeout = 2000;
					}

					this.socket.Connect(this.ipAddress, this.port);
				}
				catch (SocketException ex)
				{
					this.State = ex.Message;

					Thread.Sleep(2000);
				}
			}
		}

		private void OnConnectionChanged()
		{
			if (this.ConnectionChanged != null)
			{
				this.ConnectionChanged(this, null);
			}
		}

		private void OnStateChanged()
		{
			if (this.StateChanged != null)
			{
				this.StateChanged(this, null);
			}
		}
	}
}
