namespace BelneVel.KRCModel.Robot.Kcp
{
	using BelneVel.KRCModel.Robot.Variables;

	/// <summary>
	/// The teach pendant of a robot: whether it is connected (the controller's <c>$KCP_CONNECT</c>), its display
	/// settings and its keys.
	/// </summary>
	public class KcpImpl : ModelElementImpl, IKcp
	{
		private const string ConnectedVariableName = "$KCP_CONNECT";

		private readonly IKRLVariables variables;
		private KcpKeysImpl keys;

		public KcpImpl(RobotImpl robot, IKRLVariables variables) : base(robot)
		{
			this.variables = variables;
			this.Brightness = 50;
			this.Contrast = 50;
		}

		/// <summary>
		/// The display brightness in percent; the pendant applies it itself.
		/// </summary>
		public int Brightness { get; set; }

		public bool Connected
		{
			get { return this.variables[ConnectedVariableName].ConvertToBoolean(true); }
		}

		/// <summary>
		/// The display contrast in percent; the pendant applies it itself.
		/// </summary>
		public int Contrast { get; set; }

		public IKcpKeys Keys
		{
			get
			{
				if (this.keys == null && !this.disposed)
				{
					this.keys = new KcpKeysImpl(this);
				}
				return this.keys;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.keys != null)
			{
				this.keys.Dispose();
				this.keys = null;
			}
			base.Dispose(disposing);
		}
	}
}
