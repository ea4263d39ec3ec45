/*
 * Sends serialized commands to an HTTP server one at a time and routes each decoded reply to
 * per-type listeners and to the caller's callback. SendMessage resets the ping timer and enqueues
 * the command with its callback. TrySend starts the Send coroutine only when no request is in
 * flight, and Send calls TrySend again when it finishes, so the queue drains in order. Transport
 * errors and HTTP status texts are mapped to numeric codes and passed to the subclass's
 * HandleError. The serialization context and converter are static and are built by the first
 * instance constructed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using IoC;
using Albevex.Serialization;
using generated;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.notify.message;
using generated.com.albevex.orbix.clan.messages;
using Albevex.Common;
using Albevex.Serialization.runtime;
using ru.albevex.orbix.network.transport.Common;
using ru.albevex.orbix.network.transport;
using System.Xml.Schema;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.network
{
	public abstract class BaseHttpConnection : IConnection, IInitialize
	{
        /// <summary>
        /// Command types for which an empty reply is expected; an empty reply to any other type is
        /// reported as code 406.
        /// </summary>
        private readonly List<Type> noResponseFromServer = new List<Type>();
		 
		public BaseHttpConnection()
		{
			// The static flag makes only the first constructed instance build the shared context
			// and converter; later instances reuse them.
			if (!isInitSerializationPackage)
			{				
				context = new ApplicationContext(new SoutLogger());
				context.merge(OrbixClanModuleContext.INSTANCE);
				context.merge(OrbixModuleContext.INSTANCE);
				converter = new CommandHttpMessageConverter(new SoutLogger(), context.serializer);
				isInitSerializationPackage = true;
			}
			callbacksMap = new Dictionary<Type, List<Action<BasicCommand>>>();
			commandQueue = new Queue<KeyValuePair<BasicCommand, Action<BasicCommand>>>();

            noResponseFromServer.Add(typeof(PostToChat));
            noResponseFromServer.Add(typeof(generated.com.albevex.orbix.clan.messages.JoinRequest));
            noResponseFromServer.Add(typeof(RegisterForNotify));
            noResponseFromServer.Add(typeof(generated.com.albevex.orbix.messages.client.SocialDisconnect));
            noResponseFromServer.Add(typeof(generated.com.albevex.orbix.messages.client.PostToInbox));
            noResponseFromServer.Add(typeof(generated.com.albevex.orbix.messages.client.DesyncLog));
            noResponseFromServer.Add(typeof(CrashLog));
        }

		protected static CommandHttpMessageConverter converter;

		protected Dictionary<Type, List<Action<BasicCommand>>> callbacksMap;


		private static bool isInitSerializationPackage = false;

		protected Queue<KeyValuePair<BasicCommand, Action<BasicCommand>>> commandQueue;
		protected bool serverIsCurrentlyProcessingMessage = false;
		public static ApplicationContext context = null;

		protected abstract void ResetPing();
		protected abstract Coroutine StartCoroutine(IEnumerator em);


		public abstract bool IsAuthorized();
		public abstract string GetSessinKey();
		public abstract void SetSessionKey(string sessionKey);
        public abstract ConnectionIndex GetConnectionIndex();

        protected abstract void HandleError(string error, int id);

		protected abstract void HandleError(DeserializationException e);

		protected abstract string GetSessionHeader();

		protected abstract string GetServerURl();

		[Inject]
		public IErrorLogger ErrorLogger { protected get; set; }

		[Inject]
		public IProfiles Profiles { protected get; set; }

		public virtual void OnInject()
		{
			ErrorLogger.SetLogger(new UnityLogger());
		}

		protected IEnumerator Send(BasicCommand cmd, Action<BasicCommand> callback)
		{
		    if (cmd is Ping) {
		        Debug.Log("ping");
		    }

            // Blocks TrySend until this request finishes; the flag is cleared only when the
            // coroutine reaches its end.
            serverIsCurrentlyProcessingMessage = true;

            {
                byte[] request = converter.serializeToByteArray(cmd);

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The session header is added only while a session key is held, so the login
                // request itself goes out without it.
                if(IsAuthorized())
                {
                    headers[GetSessionHeader()] = GetSessinKey();
                }
              
                WWW www = new WWW(GetServerURl(), request, headers);	
             	
				string str = "<< " + cmd + " sended,  waiting for server... ";


                // ping

                if (cmd.GetType() != typeof(generated.com.albevex.orbix.messages.server.Pong))
                {
                    if (cmd.GetType() != typeof(generated.com.albevex.orbix.messages.client.Ping))
                    {
                        OrbixDebug.FileLog(str, saveToFile: false, outTime: true);
                    }
                }

                // Execution resumes here on a later frame, once the request has completed or
                // failed.
                yield return www;

                if (www.error != null)
				{
					str = "type = " + cmd.GetType().Name + " Http connection error: " + www.error + " cmd =" + cmd;
					   
					// CheckError has already reported the error and called HandleError for every
					// message it receives.
					if (CheckError(www.error) == false)
					{
						OrbixDebug.FileLog(str, saveToFile: true, outTime: true);
						HandleError(www.error, -100);
					}
				}
				else
				{
					byte[] result = www.bytes;
					string msg = www.text;
					
					// Plain-text status bodies are recognized before decoding; when CheckMsg
					// handles one, the bytes are not parsed as commands.
					if (CheckMsg(msg) == false)
					{
						try
						{
							// One HTTP reply may carry several commands, and each is processed in
							// order.
							ArrayList responses = converter.readFromStream(new MemoryStream(result));
							if (responses.Count > 0)
							{
								foreach (BasicCommand response in responses)
								{
									str = ">> " + response;
                               
									// Logging is skipped based on the sent command's type, so
									// replies to a Ping are not written to the log.
									if(cmd.GetType() != typeof(generated.com.albevex.orbix.messages.server.Pong))
                                    {
                                        if(cmd.GetType() != typeof(generated.com.albevex.orbix.messages.client.Ping))
                                        {
                                            OrbixDebug.FileLog(str, saveToFile: false, outTime: true);
                                        }
                                    }
									if (callbacksMap.ContainsKey(response.GetType()))
									{
										// Iterating a copy lets a listener add or remove listeners
										// for this type while it is being called.
										foreach (Action<BasicCommand> respCallback in callbacksMap[response.GetType()].ToArray())
										{
											respCallback(response);
										}
									}

									ErrorLogger.Check(response);

									// The per-request callback receives every command in the
									// reply, so it may be called more than once for one request.
									if (callback != null)
									{
										callback(response);
									}
								}
							}
							else
							{
								if (noResponseFromServer.Contains(cmd.GetType()) == false)
								{
									ErrorLogger.CheckResponse(406);
									Debug.Log("type = " + cmd.GetType().Name + " Has no response from server ..");
								}
							}
						}
						catch (DeserializationException e)
						{
							Debug.LogError("type = " + cmd.GetType().Name + " Deserialization Exception: " + e.Message);
							HandleError(e);
						}
						catch (Exception e)
						{
							Debug.LogException(e);
						}
					}
 
				}
 
            }

            // Clearing the flag before TrySend lets the next queued command start; commands
            // enqueued while this one was in flight wait until this point.
            serverIsCurrentlyProcessingMessage = false;
			TrySend();
		}

		/// <summary>
		/// Duplicate registrations are kept, so a callback added twice is invoked twice for each
		/// matching reply.
		/// </summary>
		public virtual void AddListener(Type type, Action<BasicCommand> callback)
		{
			List<Action<BasicCommand>> listeners;
			if (callbacksMap.ContainsKey(type))
			{
				listeners = callbacksMap[type];
			}
			else
			{
				listeners = new List<Action<BasicCommand>>();
				callbacksMap.Add(type, listeners);
			}
			listeners.Add(callback);
		}

		/// <summary>
		/// Removes a single occurrence and returns false when the type or the callback is not
		/// registered; an emptied list stays in the map.
		/// </summary>
		public virtual bool RemoveListener(Type type, Action<BasicCommand> removeCallback)
		{
			if(callbacksMap.ContainsKey(type))
			{
				List<Action<BasicCommand>> listeners = callbacksMap[type];
				bool removed = listeners.Remove(removeCallback);
				return removed;
			}
			return false;
		}

		/// <summary>
		/// Returns true when the body is a recognized HTTP status text, after reporting it and
		/// calling HandleError. The 400 and 401 cases must match the whole body exactly, while 404
		/// and 502 are found anywhere in it, ignoring case; 502 is reported with code 402.
		/// </summary>
		private bool CheckMsg(string msg)
		{
			switch (msg)
			{
				case "401 Unauthorized":
					Debug.Log("401 Unauthorized: Session Timeout or Wrong session ID.");
					ErrorLogger.CheckResponse(401);
					HandleError(msg, 401);
					return true;

				case "400 Bad Request":
					Debug.Log("400 Bad Request.");
					ErrorLogger.CheckResponse(400);
					HandleError(msg, 400);
					return true;

				default:

					if (msg.IndexOf("404 Not Found", StringComparison.OrdinalIgnoreCase) != -1)
					{
						Debug.Log(msg);
						ErrorLogger.CheckResponse(404);
						HandleError(msg, 404);
						return true;
					}

					if (msg.IndexOf("502 Bad Gateway", StringComparison.OrdinalIgnoreCase) != -1)
					{
						Debug.Log(msg);
						ErrorLogger.CheckResponse(402);
						HandleError(msg, 402);
						return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// Maps a transport error string to a code through ordered substring tests and calls
		/// HandleError with that code; text that matches none of them falls through to code 4040.
		/// </summary>
		private bool CheckError(string msg)
		{
			Debug.Log(msg);
            if (msg.IndexOf("502 Bad Gateway", StringComparison.OrdinalIgnoreCase) != -1)
            {
                ErrorLogger.CheckResponse(402);
                HandleError(msg, 402);
                return true;
            }

            if (msg.IndexOf("404 Not Found", StringComparison.OrdinalIgnoreCase) != -1)
			{
				ErrorLogger.CheckResponse(404);
				HandleError(msg, 404);
				return true;
			}

			if (msg.IndexOf("couldn't connect to host", StringComparison.OrdinalIgnoreCase) != -1)
			{
				ErrorLogger.CheckResponse(406);
				HandleError(msg, 406);
				return true;
			}

			if (msg.IndexOf("The request timed out", StringComparison.OrdinalIgnoreCase) != -1)
			{
				ErrorLogger.CheckResponse(406);
				HandleError(msg, 406);
				return true;
			}

			if (msg.IndexOf("Recv failure: Connection was reset", StringComparison.OrdinalIgnoreCase) != -1)
			{
				ErrorLogger.CheckResponse(406);
				HandleError(msg, 406);
				return true;
			}

			if (msg.IndexOf("Unable to resolve host", StringComparison.OrdinalIgnoreCase) != -1)
			{ 
				ErrorLogger.CheckResponse(405);
				HandleError(msg, 405);
				return true;
			}

			// 505: java.net.UnknownHostException
			if (msg.IndexOf("java.net.UnknownHostException", StringComparison.OrdinalIgnoreCase) != -1)
			{
				ErrorLogger.CheckResponse(505);
				HandleError(msg, 505);
				return true;
			}

			// 4040: Could not resolve host
			if (msg.IndexOf("Could not resolve host", StringComparison.OrdinalIgnoreCase) != -1)
			{
				ErrorLogger.CheckResponse(4040);
				HandleError(msg, 4040);
				return true;
			}
   
			// Cannot resolve destination host
			if (msg.IndexOf("Cannot resolve destination host", StringComparison.OrdinalIgnoreCase) != -1)
			{
				ErrorLogger.CheckResponse(4040);
				HandleError(msg, 4040);
				return true;
			}
		 	
			// java.net.
			if (msg.IndexOf("java.net", StringComparison.OrdinalIgnoreCase) != -1)
			{
				// Reached only when none of the more specific tests above matched. For example, a
				// message containing java.net.UnknownHostException was already mapped to 505 and
				// never gets 717.
				ErrorLogger.CheckResponse(717);
				HandleError(msg, 717);
				return true;
			}

			ErrorLogger.CheckResponse(4040);
			HandleError(msg, 4040);

			return true;
		}

		public Action OnError { get; set; }
		public Action OnLoginError { get; set; }
  
		public void SendMessage(BasicCommand cmd)
		{
			SendMessage(cmd, null);
		}

		/// <summary>
		/// ResetPing runs before queuing, so any outgoing command postpones the next automatic Ping
		/// for this connection.
		/// </summary>
		public void SendMessage(BasicCommand cmd, Action<BasicCommand> callback)
		{
         
            ResetPing();

            SendOrEnqueueMessage(cmd, callback);
		}
 
		private void SendOrEnqueueMessage(BasicCommand message, Action<BasicCommand> callback)
		{
			commandQueue.Enqueue(new KeyValuePair<BasicCommand, Action<BasicCommand>>(message, callback));

			TrySend();
		}

		/// <summary>
		/// Starts at most one send per call and only when idle; the queue is first-in, first-out.
		/// </summary>
		protected virtual void TrySend()
		{
			if (!serverIsCurrentlyProcessingMessage && commandQueue.Count != 0)
			{
				KeyValuePair<BasicCommand, Action<BasicCommand>> nextCmd = commandQueue.Dequeue();
				StartCoroutine(Send(nextCmd.Key, nextCmd.Value));
			}
		}

		public abstract void Initialize (MonoBehaviour monoBehaviour, Action<BasicCommand> callback);

		public abstract void RestoreSessinKey (Action<BasicCommand> callback);


	}
 
}
