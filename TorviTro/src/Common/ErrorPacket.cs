/*
 * Carries the details of one sorting error record as plain public string fields, with no behavior
 * of its own.
 */
namespace TorviTro.Views.Common
{
    public class ErrorPacket
    {
        /// <summary>
        /// Every field starts as an empty string, so an unset value reads as empty rather than
        /// null.
        /// </summary>
        public string barcode = "";
        public string errorSite = "";
        public string errorSlot = "";
        public string rightSite = "";
        public string rightSlot = "";
        public string slots = "";
        public string droppedSlot = "";
        public string droppedSlotSite = "";
        public string packageCode = "";
        public string Code1 = "";
        public string Code2 = "";
        public string Code3 = "";
        public string carID = "";
        public string platID = "";
        public string reason = "";
        public string recordDroppedSlot = "";
        public string packOffTime = "";
    }
}
