/*
 * Holds one receipt's type and its text.
 */
using ZVT.ZVTEnums;

namespace ZVT.Models
{
    public class ReceiptObject
    {
        public ZVTReceiptType receiptType { get; set; }

        public string receiptValue { get; set; }
    }
}
