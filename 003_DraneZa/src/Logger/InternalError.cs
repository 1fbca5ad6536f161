namespace DraneZa.Logger
{
    /// <summary>
    /// Checks for internal errors; throws <see cref="InternalErrorException"/> while SystemAssert is on.
    /// </summary>
    public static class InternalError
    {
        public static bool SystemAssert = true;

        /// <summary>
        /// Returns true when the argument check failed (the caller then leaves).
        /// </summary>
        public static bool AssertArgument(bool condition)
        {
            if (condition)
            {
                return false;
            }
            if (SystemAssert)
            {
                throw new InternalErrorException("Invalid argument.");
            }
            return true;
        }
    }
}
