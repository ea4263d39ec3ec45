/*
 * Writes the same header, command 5 with length 10, twice into one buffer, checks that the two
 * encodings differ in their first byte, then reads both back from a stream and gets 5 and 10 each
 * time.
 */
using System.IO;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using Xunit;

public class HeaderTests
{
    [Fact]
    public void ConsecutiveHeadersAlternateTheirCheckBitsAndReadBack()
    {
        var buffer = new DynamicChannelBuffer(16);
        BinaryCommandHeaderUtils.writeHeader(buffer, 5, 10);
        BinaryCommandHeaderUtils.writeHeader(buffer, 5, 10);
        // Copying fourteen bytes and comparing index 0 with index 7 treat each header as seven
        // bytes long.
        byte[] bytes = new byte[14];
        buffer.getBytes(0, bytes, 0, 14);
        Assert.NotEqual(bytes[0], bytes[7]);
        var stream = new MemoryStream(bytes);
        for (int i = 0; i < 2; i++)
        {
            long header = BinaryCommandHeaderUtils.readHeader(stream);
            Assert.Equal(5, BinaryCommandHeaderUtils.getCommandIdFrom(header));
            Assert.Equal(10, BinaryCommandHeaderUtils.getCommandLengthFrom(header));
        }
    }
}
