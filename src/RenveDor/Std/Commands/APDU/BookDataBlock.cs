/*
 * Builds the byte payload for a booking command from an amount and an optional payment type; the
 * TLV container it supplies is fixed.
 */
using System;
using System.Collections.Generic;
using ZVT.Commands.APDU;
using ZVT.Utility;
using ZVT.ZVTEnums;

namespace RenveDor.Std.Commands.APDU
{
    public class BookDataBlock : BaseDatablock
    {
        private string _amount;
        private ZVTEcTerminal _terminalType;
        private ZVTPaymentType _paymentType;

        public BookDataBlock(string amount,ZVTEcTerminal terminalType, ZVTPaymentType paymentType)
        {
            _amount = amount;
            _terminalType = terminalType;
            _paymentType = paymentType;
        }

        public override List<byte> GetDataBlock()
        {
            var newlist = new List<byte>();

            // Tag byte 0x04 always leads, followed by the helper's converted amount bytes.
            newlist.Add(0x04);
            newlist.AddRange(ZVTHelper.ConvertStringAmountToByteArray(_amount));
            
            // With Undefiniert, the 0x19 pair is left out entirely.
            if (_paymentType != ZVTPaymentType.Undefiniert)
            {
                newlist.Add(0x19);
                // The helper's number is reread as hexadecimal digits, so 40 becomes 0x40 (64),
                // not 40.
                newlist.Add((byte)Convert.ToInt32(ZVTHelper.GetPaymentTypeInt(this._paymentType, _terminalType).ToString(), 16));            
            }
            return newlist;
        }

        /// <summary>
        /// Returns only a single 0x00 byte, independent of amount or payment type.
        /// </summary>
        public override List<byte> GetTLVContainer()
        {
            var newlist = new List<byte>();

            newlist.Add(0x00);
            return newlist;
        }
    }
}
