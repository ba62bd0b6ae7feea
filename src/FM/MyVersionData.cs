using System;
using System.Configuration;
using System.Net;

namespace FM
{
    /// <summary>
    /// The released version, read as text from the VersionUrl setting.
    /// </summary>
    public class MyVersionData
    {
        public Version Version;

        public static MyVersionData Read()
        {
            using (WebClient client = new WebClient())
            {
                string sText = client.DownloadString(ConfigurationManager.AppSettings["VersionUrl"]);
                return new MyVersionData { Version = new Version(sText.Trim()) };
            }
        }
    }
}
