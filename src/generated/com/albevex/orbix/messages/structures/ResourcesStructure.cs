/*
 * Wraps a single int array, resources, with accessors and a ToString that formats it through
 * BinarySerializeUtils.arrayToString.
 */
using System;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;

    public class ResourcesStructure : BasicStructure {
        /// <summary>
        /// May be null. The serializer sends null as an empty array.
        /// </summary>
        public int[] resources;

        public ResourcesStructure() {
        }

        public int[] getResources() {
            return resources;
        }
        public void setResources(int[] resources) {
            this.resources = resources;
        }

        public override String ToString() {
            return "{\"resources\": " + BinarySerializeUtils.arrayToString(resources) + "}";
        }
    }
}
