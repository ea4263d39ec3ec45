/*
 * Holds a rating update for a member named by 16-bit social id and profile id: a rating, rating
 * points, and a flag to wipe the rating. The getters and setters only read and assign the public
 * fields, and ToString formats all five for logs, with the flag as True or False.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class UpdateRatingRequest : BasicCommand
{
    // General access properties
    public     short socialId ;
    public     int profileId ;
    /// <summary>
    /// Rating and ratingPoints are separate 32-bit values; nothing here derives one from the other.
    /// </summary>
    public     int rating ;
    public     int ratingPoints ;
    /// <summary>
    /// A boolean set independently of rating and ratingPoints, which are kept as given.
    /// </summary>
    public     bool wipeRating ;
    // General access methods
    public     short getSocialId()   {
        return socialId;
    
    }
    public     void setSocialId(short socialId)   {
            this.socialId = socialId;
    
    }
    public     int getProfileId()   {
        return profileId;
    
    }
    public     void setProfileId(int profileId)   {
            this.profileId = profileId;
    
    }
    public     int getRating()   {
        return rating;
    
    }
    public     void setRating(int rating)   {
            this.rating = rating;
    
    }
    public     int getRatingPoints()   {
        return ratingPoints;
    
    }
    public     void setRatingPoints(int ratingPoints)   {
            this.ratingPoints = ratingPoints;
    
    }
    public     bool isWipeRating()   {
        return wipeRating;
    
    }
    public     void setWipeRating(bool wipeRating)   {
            this.wipeRating = wipeRating;
    }
    public override string ToString()
    {
        return "{\"COMMAND\": \"UpdateRatingRequest\", \"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"rating\": " + rating + ", \"ratingPoints\": " + ratingPoints + ", \"wipeRating\": " + wipeRating + "}";
    }
    }
}
