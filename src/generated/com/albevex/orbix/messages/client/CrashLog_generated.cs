/*
 * Defines a client command carrying three strings, platform, userId and log, and its binary
 * serializer. The serializer reserves a 7-byte header and writes each string through
 * BinarySerializeUtils.writeUTF in that order. It then backfills the header with the constant 37
 * and the total payload length. The deserializer reads the three strings back with readUTF in the
 * same order, so the field sequence on both sides must stay aligned.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class CrashLog :  BasicCommand{
		
		public string platform;
		public string userId;
		public string log;
		
		public CrashLog()
		{
		}

		public string getPlatform(){
		    return platform;
		}

		public void setPlatform(string platform){
		    this.platform = platform;
		}

		public string getUserId(){
		    return userId;
		}

		public void setUserId(string userId){
		    this.userId = userId;
		}

		public string getLog(){
		    return log;
		}

		public void setLog(string log){
		    this.log = log;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"CrashLog\", \"platform\": " + BinarySerializeUtils.toString(platform) + ", \"userId\": " + BinarySerializeUtils.toString(userId) + ", \"log\": " + BinarySerializeUtils.toString(log) + "}";
		}

	}

	public class CrashLogBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public CrashLogBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    CrashLog selfCasted = (CrashLog)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			// The header slot is skipped first because the string sizes, and so the payload
			// length, are known only after writing.
			stream.writerIndex(headerStart + 7);

			// These three writes must stay in the same order as the three reads in
			// deserializeCommand; reordering them would mix up the fields.
			BinarySerializeUtils.writeUTF(stream, selfCasted.platform);
			BinarySerializeUtils.writeUTF(stream, selfCasted.userId);
			BinarySerializeUtils.writeUTF(stream, selfCasted.log);

			// The length here is the combined size of all three encoded strings, however many
			// bytes writeUTF emits for each.
			int length = stream.writerIndex() - headerStart - 7;
			// The end of the record is saved before rewinding to headerStart for the header, then
			// restored so the next write follows the log string.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 37, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		CrashLog self = new CrashLog();
			stream.markReaderIndex();
		    try
		    {
		    // The strings are read strictly in sequence, each read starting where the previous one
		    // ended.
		    self.platform = BinarySerializeUtils.readUTF(stream);
		    self.userId = BinarySerializeUtils.readUTF(stream);
		    self.log = BinarySerializeUtils.readUTF(stream);
		    return self;
		    }
		    catch (Exception e)
		    {
                // If any of the three reads fails, the exception and the command as filled so far
                // are logged, and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
