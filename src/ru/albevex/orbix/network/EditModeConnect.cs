/*
 * Main connection variant that only ever sends Login commands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Albevex.Serialization;
using Albevex.Common;
using generated;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.clanserver.messages.response;

namespace ru.albevex.orbix.network
{
	public class EditModeConnect : MainConnection
	{

		public EditModeConnect ()
		{
		}


		protected override void TrySend()
		{
			if (!serverIsCurrentlyProcessingMessage && commandQueue.Count != 0)
			{
				KeyValuePair<BasicCommand, Action<BasicCommand>> nextCmd = commandQueue.Dequeue();
				// Any other command is dequeued and dropped, and its callback is never called. The
				// in-flight flag stays clear, but only one command is removed per TrySend call.
				if (!((nextCmd.Key) is Login))
				{
					return;
				}
				StartCoroutine(Send(nextCmd.Key, nextCmd.Value));
			}
		}

    }

}
