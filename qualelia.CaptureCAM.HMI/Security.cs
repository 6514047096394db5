namespace qualelia.CaptureCAM
{
    /// <summary>
    /// The application a login is for.
    /// </summary>
    public enum ApplicationToLogIn
    {
        Server
    }
}

namespace qualelia.CaptureCAM.HMI
{
    public enum HmiSecurityMode
    {
        Configurable,
        ReadOnly
    }
}

namespace qualelia.CaptureCAM.Communication
{
    /// <summary>
    /// What the login dialog was given.
    /// </summary>
    public class LoginData
    {
        public string UserName { get; set; }
        public string Pwd { get; set; }
    }
}
