/*
 * Builds a connection string from the named configuration entry. Its |DataDirectory| token is
 * pointed at a folder under the user's roaming application data, and that folder is created if it
 * is missing.
 */
using System;
using System.Configuration;
using System.IO;

namespace WelneZa.Util
{
    internal static class ConnectionHelper
    {
        public static string GetString(string name = "Default")
        {
            // An unknown name makes the indexer return null, and this line then throws.
            string connectionString = ConfigurationManager.ConnectionStrings[name].ConnectionString;
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string appFolder = "E-Kiosk";
            string dataPath = Path.Combine(appDataPath, appFolder);
            string ConnectionString = connectionString.Replace("|DataDirectory|", dataPath);

            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            return ConnectionString;
        }
    }
}
