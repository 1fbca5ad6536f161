namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// How a rollout is saved or loaded; a password means the stored data is encrypted with it.
    /// </summary>
    public class Options
    {
        public Options(string password)
        {
            Password = password;
        }

        public string Password { get; }

        public static Options GetDefault() => new Options(null);
    }
}
