/*
 * Checks that the game's command converter turns commands into bytes and reads them back
 * unchanged. Each test builds a fresh converter from a context holding both module contexts,
 * serializes commands with it, and feeds the bytes back through readFromStream, which returns a
 * list of commands. The tests cover one command, a nested account structure, two commands written
 * into one stream, and a body whose first header byte has been altered.
 */
using System.IO;
using System.Linq;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Serialization.runtime;
using generated;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using Xunit;

public class ProtocolTests
{
    private static CommandHttpMessageConverter Converter()
    {
        var context = new ApplicationContext(new SoutLogger());
        // Both module contexts are merged before the serializer is taken, so the converter gets
        // the serializer of the combined context.
        context.merge(OrbixClanModuleContext.INSTANCE);
        context.merge(OrbixModuleContext.INSTANCE);
        return new CommandHttpMessageConverter(new SoutLogger(), context.serializer);
    }

    private static object RoundTrip(CommandHttpMessageConverter converter, BasicCommand cmd)
    {
        // The bytes are read back through a stream, as a received body would be; the body must
        // decode to exactly one command.
        var back = converter.readFromStream(new MemoryStream(converter.serializeToByteArray(cmd)));
        Assert.Single(back);
        return back[0];
    }

    [Fact]
    public void LoginComesBackEqual()
    {
        var login = new Login { profileId = 42, platformId = 2, authKey = "key", version = 7, parameters = new[] { "did", "x" }, lang = 1 };
        var back = (Login)RoundTrip(Converter(), login);
        // The two logins are compared through their ToString text, and one field is also read
        // directly.
        Assert.Equal(login.ToString(), back.ToString());
        Assert.Equal("key", back.authKey);
    }

    [Fact]
    public void EnterAccountWithProfileAndPlanetComesBackEqual()
    {
        var planet = new Planet { sectors = new[] { new Sector() }, unitsLevels = new byte[] { 1, 2 }, unitsCardCounts = new[] { 3 }, islandsLevel = 4 };
        var profile = new UserProfileStructure { name = "Ann", profileId = 42, cups = 9, planet = planet, clanMember = new ClanMemberWraperStructure() };
        var enter = new EnterAccount { userProfileStructure = profile, serverTime = 100, sessionKey = "s", authKey = "a", battleState = 1, battleId = 5, dailyItems = new DailyItemsStructure { rareCard = 20037 } };
        var converter = Converter();
        var back = (EnterAccount)RoundTrip(converter, enter);
        // Nulls come back empty, so the bodies written again are compared (the headers' check bits alternate).
        Assert.Equal(converter.serializeToByteArray(enter).Skip(7), converter.serializeToByteArray(back).Skip(7));
        Assert.Equal("Ann", back.userProfileStructure.name);
        Assert.Equal("s", back.getSessionKey());
        Assert.Equal(new byte[] { 1, 2 }, back.userProfileStructure.planet.unitsLevels);
    }

    [Fact]
    public void TwoCommandsInOneBodyComeBackInOrder()
    {
        var converter = Converter();
        var body = new MemoryStream();
        // The two serialized commands are written one after the other into the same stream.
        body.Write(converter.serializeToByteArray(new CollectChestResponse { chest = new Chest { gems = 3 }, starsToChestCoolDownInHours = 8 }));
        body.Write(converter.serializeToByteArray(new ConnectResult { result = 1, name = "Bob" }));
        // Writing leaves the position at the end, so it is rewound to 0; otherwise there would be
        // nothing left to read.
        body.Position = 0;
        var back = converter.readFromStream(body);
        Assert.Equal(2, back.Count);
        Assert.Equal(3, ((CollectChestResponse)back[0]).chest.gems);
        Assert.Equal("Bob", ((ConnectResult)back[1]).getName());
    }

    [Fact]
    public void BodyWithBrokenHeaderIsRefused()
    {
        var converter = Converter();
        byte[] body = converter.serializeToByteArray(new Ping());
        // Clearing the lowest bit of the first header byte must make reading fail with the
        // converter's header error.
        body[0] &= 0xFE;
        var e = Assert.Throws<DeserializationException>(() => converter.readFromStream(new MemoryStream(body)));
        Assert.Contains("IllegalCommandHeader", e.Message);
    }
}
