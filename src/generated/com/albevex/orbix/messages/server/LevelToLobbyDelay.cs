/*
 * Wraps an array of LevelToLobbyDelayStructure values as a command. ToString shows them in a
 * JSON-like string through BinarySerializeUtils.arrayToString, and passes a null array to that
 * helper as it is.
 */
using System;

using generated.com.albevex.orbix.model;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class LevelToLobbyDelay : BasicCommand  {
        public LevelToLobbyDelayStructure[] values;
        
        
        public LevelToLobbyDelayStructure[] getValues() {
            return values;
        }
    
        public void setValues(LevelToLobbyDelayStructure[] values) {
            this.values = values;
        }
        
        public override System.String ToString() {
            return "{\"COMMAND\": \"LevelToLobbyDelay\", \"values\": " + BinarySerializeUtils.arrayToString(values) + "}";
        }
    
    }
}
