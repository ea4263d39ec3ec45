/*
 * Watches Unity log output for errors and exceptions, skipping everything when running in the
 * editor. The first such message while PlatformDependent is injected goes to the server once as a
 * CrashLog carrying the login and platform name. In debug builds every such message is also added
 * to the debug window, and the window is opened through the main menu controller.
 */
using UnityEngine;
using generated.com.albevex.orbix.messages.client;
using ru.albevex.orbix.depend;

namespace ru.albevex.orbix
{
	public class DebugService : MonoBehaviour
	{
		[IoC.Inject]
		public network.IConnection MainConnection { get; set;}
		[IoC.Inject]
		public IPlatformDependent PlatformDependent { get; set;}

		private MainMenuController mmController { get { return MainMenuController.Instance; } }

		protected RootContext rootContext
		{
			get 
			{
				return RootModel.instance.rootContext;
			}
		}
		
		protected RootModel rootModel
		{
			get { return RootModel.instance; }
		}

		public void Awake()
		{
			// Registered in Awake; Dispose unregisters by passing null.
			Application.RegisterLogCallback(HandleLog);
		}

		public void Dispose()
		{
			Application.RegisterLogCallback(null);
		}
		
		bool isEditor;
		private void Start()
		{
			// Cached here for HandleLog; before Start runs it is still false, so messages logged
			// earlier are handled as if not in the editor.
			isEditor = Application.isEditor;
			MonoInjection.Inject(this);
		}
		
		/// <summary>
		/// Set once and never cleared, so at most one crash log is sent per instance.
		/// </summary>
		bool logIsSent = false;
		private void HandleLog(string logString, string stackTrace, LogType type)
		{
			if (isEditor || type != LogType.Error && type != LogType.Exception)
			{
				return;
			}
			// If PlatformDependent is not injected yet, the flag stays false and a later error can
			// still be sent.
			if (!logIsSent && PlatformDependent != null)
			{
				logIsSent = true;
				MainConnection.SendMessage(new CrashLog {
					log = string.Format("[{0}] {1}\r\n{2}", type, logString, stackTrace),
					userId = PlatformDependent.GetLogin(),
					platform = Application.platform.ToString()
				}, Response);
			}
			if (rootModel != null && rootContext != null && rootContext.DebugWindow != null && Debug.isDebugBuild)
			{
				rootContext.DebugWindow.AddLog(ConvertLogType(type), string.Format("[{0}] {1}\r\n{2}", type, logString, stackTrace));
				// An exception or an error opens the debug window only when the menu
				// controller exists, which also guards the dereference below.
				if((type == LogType.Exception || type == LogType.Error) && mmController != null)
				{
					if (mmController.CurrentState != MainMenuState.DebugWindow)
						mmController.ShowDebug();
				}
			}
		}

		private void Response(Albevex.Serialization.BasicCommand cmd)
		{
		}
		
		/// <summary>
		/// Maps Unity log types one to one, with Assert and any unlisted type becoming All.
		/// </summary>
		public OrbixLogType ConvertLogType(LogType type)
		{
			switch (type)
			{
			case LogType.Assert:
				return OrbixLogType.All;
			case LogType.Error:
				return OrbixLogType.Error;
			case LogType.Exception:
				return OrbixLogType.Exception;
			case LogType.Log:
				return OrbixLogType.Log;
			case LogType.Warning:
				return OrbixLogType.Warning;
			}
			return OrbixLogType.All;
		}
	}
}
