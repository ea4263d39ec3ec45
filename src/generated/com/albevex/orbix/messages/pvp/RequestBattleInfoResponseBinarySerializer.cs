/*
 * Encodes RequestBattleInfoResponse in this order: status, the errors text, two optional
 * structures each preceded by a 16-bit presence flag, and a SimpleProfileStructure preceded by a
 * flag that is always 1. The structures are written by serializers fetched by type from the shared
 * BinarySerializer. The header, holding the constant 10114 and the body length, is filled into a
 * gap reserved before the body. Decoding follows exactly the same order; any exception is logged
 * along with the partly built message, and null is returned.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class RequestBattleInfoResponseBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public RequestBattleInfoResponseBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        RequestBattleInfoResponse self = (RequestBattleInfoResponse) objSelf;

        
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        
        stream.writeShort(self.status);
        

        BinarySerializeUtils.writeUTF(stream, self.errors);
        

        // Writes flag 1 followed by the profile bytes, or flag 0 alone; the reader skips the
        // structure when it reads 0.
        if (self.userProfileStructure != null)
        {
            stream.writeShort (1);

            serializer.getStructureSerializer<com.albevex.orbix.model.UserProfileStructure, com.albevex.orbix.model.UserProfileStructure>().serializeStructure(self.userProfileStructure, stream);
        }
        else
        {
            stream.writeShort (0);
        }

        if (self.attackResultPVPStructure != null)
        {
            stream.writeShort (1);

            serializer.getStructureSerializer<com.albevex.orbix.messages.structures.AttackResultPVPStructure, com.albevex.orbix.messages.structures.AttackResultPVPStructure>().serializeStructure(self.attackResultPVPStructure, stream);
        }
        else
        {
            stream.writeShort (0);
        }

        // There is no null check here: flag 1 is written every time, and the attacker profile
        // always follows.
        stream.writeShort (1);

        serializer.getStructureSerializer<com.albevex.orbix.messages.structures.SimpleProfileStructure, com.albevex.orbix.messages.structures.SimpleProfileStructure>().serializeStructure(self.attackerProfileStructure, stream);

        // With both optional structures null, the length is 2 + (the writeUTF bytes) + 2 + 2 + 2 +
        // (the attacker profile bytes).
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 10114, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        RequestBattleInfoResponse self = new RequestBattleInfoResponse ();

        stream.markReaderIndex ();
        

        try
        {
        
            self.status = stream.readShort();
        

        
        self.errors = BinarySerializeUtils.readUTF(stream);
        

        
            self.userProfileStructure = stream.readShort () != 0 ? (com.albevex.orbix.model.UserProfileStructure) serializer.getStructureSerializer<com.albevex.orbix.model.UserProfileStructure, com.albevex.orbix.model.UserProfileStructure>().deserializeStructureAndConvert(stream) : null;
        

        
            self.attackResultPVPStructure = stream.readShort () != 0 ? (com.albevex.orbix.messages.structures.AttackResultPVPStructure) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.AttackResultPVPStructure, com.albevex.orbix.messages.structures.AttackResultPVPStructure>().deserializeStructureAndConvert(stream) : null;
        

        // Reads and discards the attacker flag, because the writer always sets it to 1. It still
        // has to be consumed to reach the structure bytes.
        stream.readShort ();

        
            // Read last because it was written last; reading it earlier would shift every field
            // read after it.
            self.attackerProfileStructure = (com.albevex.orbix.messages.structures.SimpleProfileStructure) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.SimpleProfileStructure, com.albevex.orbix.messages.structures.SimpleProfileStructure>().deserializeStructureAndConvert(stream);
        

            return self;
        }
        catch (Exception exc)
        {
            logger.error ("in deserialization: " + exc, exc);
            logger.error ("self: " + self);
        }


        return null;
    }



}
}
