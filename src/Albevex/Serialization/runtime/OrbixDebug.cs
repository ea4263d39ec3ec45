using System;
using System.IO;
using UnityEngine;

namespace Albevex.Serialization.runtime
{
    /// <summary>
    /// Traffic log of the connections: to the Unity console, and optionally appended to a file.
    /// </summary>
    public static class OrbixDebug
    {
        public static void FileLog(string message, bool saveToFile, bool outTime)
        {
            if (outTime)
            {
                message = DateTime.Now.ToString("HH:mm:ss.fff") + " " + message;
            }
            Debug.Log(message);
            if (saveToFile)
            {
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), message + Environment.NewLine);
            }
        }
    }
}
