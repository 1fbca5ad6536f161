namespace BelneVel.VWCodeGenerator
{
	/// <summary>
	/// Collection provides different types of user config
	/// </summary>
	public enum UserConfigTyp
	{
		/// <summary>
		/// Current user config
		/// </summary>
		Default = 0,
		/// <summary>
		/// Makro user config
		/// </summary>
		Makro = 1,
		/// <summary>
		/// Submit user config
		/// </summary>
		Submit = 2,
		/// <summary>
		/// Submit (SPS) user config, as another version names it
		/// </summary>
		VW_USER_SPS = Submit,
		/// <summary>
		/// Makro user config, as another version names it
		/// </summary>
		VW_USER_MACRO = Makro,
	}
}
