/*
 * Data holder for a clan invite. It carries the clan's clanId, clanName and clanEmblem bytes, then
 * profileId, a SocialLink, rank, name and inviteDate, all as public fields with getters and
 * setters. InviteStructureBinarySerializer writes and reads them through those accessors in this
 * declaration order, and it embeds the SocialLink via that type's own structure serializer.
 * ToString renders every field as JSON-like text, passing the strings, the emblem array, the
 * SocialLink, rank and inviteDate through BinarySerializeUtils helpers.
 */
using System;
using System;
using System.Net.Sockets;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;

namespace generated.com.albevex.orbix.clan.structures
{
    ///<summary>
    ///<p>source:InviteStructure.java</p>
    ///</summary>
    public class InviteStructure : BasicStructure {
        
        //////////// Members /////////////

        public int clanId;
        public string clanName;
        /// <summary>
        /// May be null. The serializer sends null as a zero-length emblem, and reading it back
        /// gives an empty array.
        /// </summary>
        public byte[] clanEmblem;
        public int profileId;
        /// <summary>
        /// A nested structure from the messages.structures namespace. On the wire it is preceded by
        /// a short structure id that the serializer writes.
        /// </summary>
        public SocialLink socialLink;
        public short rank;
        public string name;
        /// <summary>
        /// Kept and transmitted as a 32-bit int; this class does no conversion on it.
        /// </summary>
        public int inviteDate;

        /////////// Constructors /////////
        public InviteStructure() {
        }

        ////////////// Methods ///////////

        public int getClanId() {
            return clanId;
        }

        
        public void setClanId(int clanId)
        {
            this.clanId = clanId;
        }

        
        public string getClanName() {
            return clanName;
        }

        
        public void setClanName(string clanName)
        {
            this.clanName = clanName;
        }

        
        public byte[] getClanEmblem() {
            return clanEmblem;
        }

        
        public void setClanEmblem(byte[] clanEmblem)
        {
            this.clanEmblem = clanEmblem;
        }

        
        public int getProfileId() {
            return profileId;
        }

        
        public void setProfileId(int profileId)
        {
            this.profileId = profileId;
        }

        
        public SocialLink getSocialLink() {
            return socialLink;
        }

        
        public void setSocialLink(SocialLink socialLink)
        {
            this.socialLink = socialLink;
        }

        
        public short getRank() {
            return rank;
        }

        
        public void setRank(short rank)
        {
            this.rank = rank;
        }

        
        public string getName() {
            return name;
        }

        
        public void setName(string name)
        {
            this.name = name;
        }

        
        public int getInviteDate() {
            return inviteDate;
        }

        
        public void setInviteDate(int inviteDate)
        {
            this.inviteDate = inviteDate;
        }

        
        /// <summary>
        /// socialLink is handed to BinarySerializeUtils.toString, so its rendering depends on that
        /// helper.
        /// </summary>
        public override String ToString() 
        {
            return "{\"clanId\": " + clanId
                 + ", \"clanName\": " + BinarySerializeUtils.toString(clanName)
                 + ", \"clanEmblem\": " + BinarySerializeUtils.arrayToString(clanEmblem)
                 + ", \"profileId\": " + profileId
                 + ", \"socialLink\": " + BinarySerializeUtils.toString(socialLink)
                 + ", \"rank\": " + BinarySerializeUtils.toString(rank)
                 + ", \"name\": " + BinarySerializeUtils.toString(name)
                 + ", \"inviteDate\": " + BinarySerializeUtils.toString(inviteDate)
                 + "}";
        }
    }
}
