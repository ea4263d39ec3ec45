/*
 * Holds one sector record: a byte id, a short buildingId and seven more byte fields, each with a
 * get and set pair, plus a JSON-like ToString. SectorBinarySerializer reads and writes the fields
 * in declaration order. Planet's serializer stores Sector values in three arrays whose entries may
 * be null.
 */
using System;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;

    public class Sector : BasicStructure {
        /// <summary>
        /// byte in C#, so ids run from 0 to 255.
        /// </summary>
        public byte id;
        /// <summary>
        /// The only two-byte field. short covers -32768 to 32767, so buildingId is the one field
        /// here that can be negative.
        /// </summary>
        public short buildingId;
        public byte categoryId;
        public byte buildingLevel;
        public byte type;
        public byte form;
        public byte obstacle;
        public byte frontDecoration;
        public byte backDecoration;

        /// <summary>
        /// All fields start at zero.
        /// </summary>
        public Sector() {
        }

        public byte getId() {
            return id;
        }
        public void setId(byte id) {
            this.id = id;
        }
        public short getBuildingId() {
            return buildingId;
        }
        public void setBuildingId(short buildingId) {
            this.buildingId = buildingId;
        }
        public byte getCategoryId() {
            return categoryId;
        }
        public void setCategoryId(byte categoryId) {
            this.categoryId = categoryId;
        }
        public byte getBuildingLevel() {
            return buildingLevel;
        }
        public void setBuildingLevel(byte buildingLevel) {
            this.buildingLevel = buildingLevel;
        }
        public byte getType() {
            return type;
        }
        public void setType(byte type) {
            this.type = type;
        }
        public byte getForm() {
            return form;
        }
        public void setForm(byte form) {
            this.form = form;
        }
        public byte getObstacle() {
            return obstacle;
        }
        public void setObstacle(byte obstacle) {
            this.obstacle = obstacle;
        }
        public byte getFrontDecoration() {
            return frontDecoration;
        }
        public void setFrontDecoration(byte frontDecoration) {
            this.frontDecoration = frontDecoration;
        }
        public byte getBackDecoration() {
            return backDecoration;
        }
        public void setBackDecoration(byte backDecoration) {
            this.backDecoration = backDecoration;
        }

        /// <summary>
        /// Every field is numeric, so the text is built by plain concatenation with no helper. Byte
        /// fields print as 0 to 255.
        /// </summary>
        public override String ToString() {
            return "{\"id\": " + id + ", \"buildingId\": " + buildingId + ", \"categoryId\": " + categoryId + ", \"buildingLevel\": " + buildingLevel + ", \"type\": " + type + ", \"form\": " + form + ", \"obstacle\": " + obstacle + ", \"frontDecoration\": " + frontDecoration + ", \"backDecoration\": " + backDecoration + "}";
        }
    }
}
