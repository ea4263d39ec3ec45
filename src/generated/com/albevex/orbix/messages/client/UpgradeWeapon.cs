/*
 * Carries a single byte, itemId, as a command; UpgradeWeaponBinarySerializer writes and reads it
 * as one raw byte.
 */
namespace generated.com.albevex.orbix.messages.client {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    public class UpgradeWeapon:BasicCommand {
        public byte itemId;
        public  UpgradeWeapon():base(){
        }
        public virtual byte getItemId(){
            return this.itemId;
        }
        public virtual void  setItemId(byte itemId){
            this.itemId=itemId;
        }
        /// <summary>
        /// JSON-style text, printed in the serializer's error log.
        /// </summary>
        public override string ToString(){
            return "{\"COMMAND\": \"UpgradeWeapon\", " + "\"itemId\": " + this.itemId + "}";
        }
    }
}
