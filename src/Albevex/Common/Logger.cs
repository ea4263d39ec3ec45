/*
 * Provides logging sinks and a battle-trace recorder. SoutLogger and UnityLogger implement the
 * abstract Logger levels by writing to the console or to Unity's Debug log. TestLogger does
 * nothing until OnInject has created its buffer. After that, it collects frame-stamped name/value
 * lines during attacks and saves them to a per-login file on each planet load. When the PvP
 * controller reports a desync, it also sends a zipped copy of that file over the main connection.
 */
using System;
using ru.albevex.orbix.network.transport.Common;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.test;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using generated.com.albevex.orbix.messages.client;
using UnityEngine;

namespace Albevex.Common
{
    /// <summary>
    /// Base for the level-specific sinks; each subclass decides where every level ends up.
    /// </summary>
    public abstract class Logger
    {
        // message to trace
        public abstract void trace(string message);
        
        // message to debug
        public abstract void debug(string message);
        
        // message to info
        public abstract void info(string message);
        
        // message to warn
        public abstract void warn(string message);
        
        // message to error
        public abstract void error(string message);

        // message and cause exception to error
        public abstract void error(string message, Exception e);

        // trace enabled
        public bool traceEnabled { get; set; }

        // debug enabled
        public bool debugEnabled { get; set; }
    }

    public class SoutLogger : Logger
    {
        public override void trace(string message)
        {
            Console.WriteLine("TRACE " + message);
        }

        public override void debug(string message)
        {
            Console.WriteLine("DEBUG " + message);
        }

        public override void info(string message)
        {
            Console.WriteLine("INFO " + message);
        }

        public override void warn(string message)
        {
            Console.WriteLine("WARN " + message);
        }

        public override void error(string message)
        {
            Console.WriteLine("ERROR " + message);
        }

        public override void error(string message, Exception e)
        {
            // Appends the exception's stack trace on its own line, without its message or type; e
            // must not be null, since StackTrace is read from it directly.
            Console.WriteLine("ERROR " + message + "\n" + e.StackTrace);
        }
    }

    public class TestLogger : ITestLogger, IoC.IInitialize
    {
        [IoC.Inject]
        public IGameManager GameManager { private get; set; }

        [IoC.Inject]
        public IProfiles Profiles { private get; set; }

        [IoC.Inject]
        public IReplayManager ReplayManager { private get; set; }

        [IoC.Inject]
        public IPvpConnectionController PvpConnectionController { private get; set; }

        [IoC.Inject]
        public IPlatformDependent PlatformDependent { private get; set; }

        [IoC.Inject]
        public IConnection MainConnection { private get; set; }
        
        private int id;
        private string logFile = string.Empty;
        private System.IO.MemoryStream stream;
        private System.IO.StringWriter writer;
        /// <summary>
        /// Set by OnInject; AddLog checks it so nothing is written before the buffer exists.
        /// </summary>
        private bool isInject;
        private long oldBattleId = -1;
        /// <summary>
        /// Toggled through SetActive; when false AddLog drops its input, but Save still writes and
        /// can still send.
        /// </summary>
        private bool isActive = true;

        private int GetAttackFrame
        {
            get { return ReplayManager.FixedUpdateCount; }
        }

        /// <summary>
        /// Builds one file per login under Unity's persistent data folder; for a login of abc the
        /// path ends in /Logabc.txt, and Save zips it to /Logabc.txt.zip.
        /// </summary>
        private string GetSavePath()
        {
            return Application.persistentDataPath + $"/Log{PlatformDependent.GetLogin()}.txt";
        }

        private bool IsWrite()
        {
            return  true;
        }

        /// <summary>
        /// Writes nothing unless the injected game manager exists, OnInject has run, the logger is
        /// active and the game state is Attack.
        /// </summary>
        public void AddLog(string name, string value)
        {
            if(!IsWrite())
                return;
            if(GameManager == null || !isInject || !isActive)
                return;

            if (GameManager.GetCurrentState() == GameState.Attack)
            {
                // The frame comes first: at fixed-update 120, name hp and value 35 produce the
                // line "120 hp = 35 " followed by a newline.
                writer.Write("{2} {0} = {1} \n", name, value, GetAttackFrame);
            }
        }

        public void Save()
        {
            if (!IsWrite())
                return;

            // Overwrites the previous file with everything buffered since the last Save, then
            // swaps in a fresh writer so the next battle starts empty.
            System.IO.File.WriteAllText(GetSavePath(), writer.ToString());
            logFile = string.Empty;

            writer = new System.IO.StringWriter();
        
            if (PvpConnectionController.IsOutOfSync)
            {
                string zipPath = GetSavePath() + ".zip";
                string[] folder = { GetSavePath() };
                ZipUtil.Zip(zipPath, folder);

                // The whole zip is read into memory and sent as battleLog, tagged with the user's
                // profile id and the controller's current battle id.
                byte[] logData = System.IO.File.ReadAllBytes(zipPath);
                DesyncLog desc = new DesyncLog();
                desc.profileId = Profiles.UserProfile.ProfileId;
                desc.battleId = PvpConnectionController.BattleId;
                desc.battleLog = logData;
                oldBattleId = PvpConnectionController.BattleId;
                MainConnection.SendMessage(desc);
                // Clearing the flag keeps the next Save from sending the log again for the same
                // desync.
                PvpConnectionController.IsOutOfSync = false;
            }
        }

        public void SetActive(bool val)
        {
            isActive = val;
        }

        /// <summary>
        /// The IoC.IInitialize hook: marks injection done, makes every planet load call Save, and
        /// creates the writer that AddLog and Save share.
        /// </summary>
        public void OnInject()
        {
            isInject = true;

            GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;

            writer = new System.IO.StringWriter();
        }

        private void OnAfterPlanetLoaded()
        {
            Save();
        }
    }

    /// <summary>
    /// Trace and debug share Debug.Log and carry a text prefix; info, warn and error go to
    /// Debug.Log, LogWarning and LogError without one.
    /// </summary>
    public class UnityLogger : Logger
    {
        public override void trace(string message)
        {
            Debug.Log("TRACE " + message);
        }

        public override void debug(string message)
        {
            Debug.Log("DEBUG " + message);
        }

        public override void info(string message)
        {
            Debug.Log(message);
        }

        public override void warn(string message)
        {
            Debug.LogWarning(message);
        }

        public override void error(string message)
        {
            Debug.LogError(message);
        }

        public override void error(string message, Exception e)
        {
            Debug.LogError(message);
            Debug.LogError(e);
        }
    }
}
