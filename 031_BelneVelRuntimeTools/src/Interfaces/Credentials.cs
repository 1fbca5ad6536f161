namespace BelneVel.RuntimeTools.Interfaces
{
    /// <summary>
    /// A user name and password for logging on to a host.
    /// </summary>
    public class Credentials
    {
        public Credentials(string user, string password)
        {
            this.User = user ?? string.Empty;
            this.Password = password ?? string.Empty;
        }

        public string User { get; private set; }

        public string Password { get; private set; }
    }
}
