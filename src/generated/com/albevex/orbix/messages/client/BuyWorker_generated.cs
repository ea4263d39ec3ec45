/*
 * Defines a client command with no fields of its own and a serializer that writes only a header.
 * The header carries the constant 10 and length 0. On the way in, no bytes are read and a single
 * stored instance is returned.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class BuyWorker :  BasicCommand{

		public BuyWorker()
		{
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"BuyWorker\"}";
		}

	}

	public class BuyWorkerBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;
		/// <summary>
		/// Built once per serializer and handed out by every deserializeCommand call, so all
		/// callers get the same object.
		/// </summary>
		private BuyWorker self = new BuyWorker();

		public BuyWorkerBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    BuyWorker selfCasted = (BuyWorker)objSelf;
			
			// With no payload, the length is known to be 0 up front. The header is written
			// directly, without the reserve-and-rewind steps.
			BinaryCommandHeaderUtils.writeHeader (stream, 10, 0);
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		    try
		    {
		    // Nothing is read from the stream; the header alone represents this command.
		    return self;
		    }
		    catch (Exception e)
		    {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
