/*
 * Registers binary serializers for the clan server's messages with the application's shared
 * serializer, so that each request, event and response type is tied to a numeric command code. A
 * single instance is exposed, and its init method is where all registrations happen. Command
 * messages are registered with explicit codes, while nested transfer structures are registered by
 * type alone. Each serializer instance receives the same logger and serializer that it is being
 * registered into.
 */
using Albevex.Common;
using Albevex.Serialization;
using generated.com.albevex.clanserver.messages.request;
using generated.com.albevex.clanserver.messages.events;
using generated.com.albevex.clanserver.messages.response;
using generated.com.albevex.clanserver.messages.structures;
namespace generated
{
    /// <summary>
    /// Plugs the clan message set into the application through the ModuleContext base type; it
    /// holds no state of its own beyond the singleton.
    /// </summary>
    public class OrbixClanModuleContext : ModuleContext
    {
        /// <summary>
        /// The only instance, because the constructor is private; callers pass this object wherever
        /// a ModuleContext is expected.
        /// </summary>
        public readonly static OrbixClanModuleContext INSTANCE = new OrbixClanModuleContext();
        private OrbixClanModuleContext()
        {
        }

        /// <summary>
        /// Reads the logger and serializer from the given context and registers every clan type
        /// with that serializer. The context's serializer must already exist, since each
        /// registration call is made on it.
        /// </summary>
        public void init(ApplicationContext context)
        {
            Logger logger = context.logger;
            BinarySerializer serializer = context.serializer;
            // Client-to-server commands use codes in the 7000s; LoginRequest takes 7001, and the
            // two other login variants take 7002 and 7003.
            serializer.addCommandSerializer<LoginRequest>(7001, new LoginRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<LoginCreateRequest>(7002, new LoginCreateRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<LoginJoinRequest>(7003, new LoginJoinRequestBinarySerializer(logger, serializer));
            // From here on, the last three digits of many requests match their responses, with the
            // response code 10000 higher, e.g. InviteToClanRequest 7102 pairs with
            // InviteToClanResponse 17102. Some numbers are skipped, such as 7101 and 7103.
            serializer.addCommandSerializer<InviteToClanRequest>(7102, new InviteToClanRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ExpelFromClanRequest>(7104, new ExpelFromClanRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<QuitClanRequest>(7105, new QuitClanRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<PromoteInRankRequest>(7106, new PromoteInRankRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<LowerInRankRequest>(7107, new LowerInRankRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ExpandClanRequest>(7108, new ExpandClanRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<PostToChatRequest>(7109, new PostToChatRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<PostNewsRequest>(7110, new PostNewsRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<UpdateRatingRequest>(7111, new UpdateRatingRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ClanSummaryRequest>(7112, new ClanSummaryRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ListClansRequest>(7113, new ListClansRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ChangeClanInfoRequest>(7116, new ChangeClanInfoRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<TopClansRequest>(7117, new TopClansRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ConfirmJoinRequest>(7121, new ConfirmJoinRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<DonateTroopsChatRequest>(7122, new DonateTroopsChatRequestBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<BoostDonateTroopsChatRequest>(7124, new BoostDonateTroopsChatRequestBinarySerializer(logger, serializer));
            // ChatMessageEvent is registered in the lower range at 7209, apart from the 71xx clan
            // commands, even though it is an event rather than a request.
            serializer.addCommandSerializer<ChatMessageEvent>(7209, new ChatMessageEventBinarySerializer(logger, serializer));
            // Codes in the 17000s belong to server replies; EnterAccount at 17001 and
            // LoginErrorResponse at 17003 sit in the login block. Nothing in this list is
            // registered at 17002.
            serializer.addCommandSerializer<EnterAccount>(17001, new EnterAccountBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<LoginErrorResponse>(17003, new LoginErrorResponseBinarySerializer(logger, serializer));
            // Each command code in this list appears once, so a code found in the stream maps to
            // exactly one message type.
            serializer.addCommandSerializer<InviteToClanResponse>(17102, new InviteToClanResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ExpelFromClanResponse>(17104, new ExpelFromClanResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<QuitClanResponse>(17105, new QuitClanResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<PromoteInRankResponse>(17106, new PromoteInRankResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<LowerInRankResponse>(17107, new LowerInRankResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ExpandClanResponse>(17108, new ExpandClanResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<PostToChatResponse>(17109, new PostToChatResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<PostNewsResponse>(17110, new PostNewsResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<UpdateRatingResponse>(17111, new UpdateRatingResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ClanSummaryResponse>(17112, new ClanSummaryResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ListClansResponse>(17113, new ListClansResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ChangeClanInfoResponse>(17116, new ChangeClanInfoResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<TopClansResponse>(17117, new TopClansResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<ConfirmJoinResponse>(17121, new ConfirmJoinResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<DonateTroopsChatResponse>(17122, new DonateTroopsChatResponseBinarySerializer(logger, serializer));
            serializer.addCommandSerializer<BoostDonateTroopsChatResponse>(17124, new BoostDonateTroopsChatResponseBinarySerializer(logger, serializer));
            // Structures get no command code and are registered by type alone; the same type is
            // given for both generic parameters.
            serializer.addStructureSerializer<ChatMessageTO, ChatMessageTO>(new ChatMessageTOBinarySerializer(logger, serializer));
            serializer.addStructureSerializer<ClanMemberTO, ClanMemberTO>(new ClanMemberTOBinarySerializer(logger, serializer));
            serializer.addStructureSerializer<ClanTO, ClanTO>(new ClanTOBinarySerializer(logger, serializer));
            serializer.addStructureSerializer<InviteTO, InviteTO>(new InviteTOBinarySerializer(logger, serializer));
            // NewsTO is the last of the five structure serializers. A new structure type needs its
            // own line here, alongside the command registrations above.
            serializer.addStructureSerializer<NewsTO, NewsTO>(new NewsTOBinarySerializer(logger, serializer));
        }
    }
}
