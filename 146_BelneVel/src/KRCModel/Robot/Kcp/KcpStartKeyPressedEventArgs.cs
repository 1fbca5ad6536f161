namespace BelneVel.KRCModel.Robot.Kcp
{
	using System.ComponentModel;

	/// <summary>
	/// A start key is pressed; a handler sets <see cref="CancelEventArgs.Cancel"/> to keep the start from being triggered.
	/// </summary>
	public class KcpStartKeyPressedEventArgs : CancelEventArgs
	{
		public KcpStartKeyPressedEventArgs(KcpStartKey key)
		{
			this.Key = key;
		}

		public KcpStartKey Key { get; private set; }
	}
}
