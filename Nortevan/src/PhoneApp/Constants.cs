namespace Nortevan.PhoneApp
{
    /// <summary>
    /// Settings the host sets before the app is created.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Address of the API web service; by default the stand-in API on loopback.
        /// </summary>
        public static string ApplicationURL { get; set; } = "http://127.0.0.1:5080";
    }
}
