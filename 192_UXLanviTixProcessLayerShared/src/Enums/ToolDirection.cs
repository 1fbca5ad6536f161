namespace UX.LanviTix.ProcessLayer.Shared.Enums
{
	public enum ToolDirection
	{
		/// <summary>
		/// The members map to rotations in world coordinates as described on each line.
		/// </summary>
		Z_plus, //default Rotation by 0
		Z_minus, //Rotation by 180 on the x-Axis (in world coordinats)
		Y_plus, //Rotation by -90 on the x-Axis (in world coordinats)
		Y_minus, //Rotation by 90 on the x-Axis (in world coordinats)
		X_plus, //Rotation Transformation by -90 on the y-Axis (in world coordinats)
		X_minus, //Rotation Transformation by 90 on the y-Axis (in world coordinats)
		// Names of the approach/depart editor (013) for the same rotations; Undefined: no axis stored.
		Forward = Z_plus,
		Down = Z_minus,
		Backward = Y_plus,
		Up = Y_minus,
		Left = X_plus,
		Right = X_minus,
		Undefined = -1,
		// The names 005's version gives the same directions.
		PlusZ = Z_plus,
		MinusZ = Z_minus,
		PlusY = Y_plus,
		MinusY = Y_minus,
		PlusX = X_plus,
		MinusX = X_minus,
		// The names 021's version gives the same directions (N: negative, A: positive).
		AX = X_plus,
		NX = X_minus,
		AY = Y_plus,
		NY = Y_minus,
		AZ = Z_plus,
		NZ = Z_minus,
		XPlus = X_plus,
		YPlus = Y_plus,
		// The approach axis names of 021's path statement: the tool's axis, and turned by 180 degrees.
		AxisOXtool = X_plus,
		AxisOXtool180 = X_minus,
		AxisOYtool = Y_plus,
		AxisOYtool180 = Y_minus,
		AxisOZtool = Z_plus,
		AxisOZtool180 = Z_minus
	}
}
