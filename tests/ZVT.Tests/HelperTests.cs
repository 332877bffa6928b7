/*
 * Tests the static ZVTHelper conversions. They turn amount strings into BCD bytes, turn code page
 * hex into text, and read 040F status replies and 06D3 print blocks into objects; they also map
 * card names and payment-type bytes. Each packet is built by hand as hex with its own length
 * prefixes. Parses that could fail to advance past an unknown tag run inside
 * TerminalTest.Finishes, so a loop fails the test instead of hanging it.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;
using ZVT.Utility;
using ZVT.ZVTEnums;

namespace ZVT.Tests
{
    /// <summary>The rules that the commands rest on: amounts, code page, replies, card names, payment types.</summary>
    public class HelperTests
    {
        /// <summary>
        /// Encodes each character as its low byte in lowercase hex, except 'ü', which becomes 81,
        /// the byte that hexToAscii maps back to ü. So "Grün" gives "4772816e".
        /// </summary>
        private static string Hex(string text) =>
            string.Concat(text.Select(c => c == 'ü' ? "81" : ((byte)c).ToString("x2")));

        /// <summary>
        /// Comma and dot both act as the decimal separator, and the cents are padded into twelve
        /// digits: "12.5" gives 1250, shown as 000000001250. The last row expects an empty array
        /// instead of six bytes.
        /// </summary>
        [Theory]
        [InlineData("12.50", "000000001250")]
        [InlineData("12,50", "000000001250")]
        [InlineData("12.5", "000000001250")]
        [InlineData("12", "000000001200")]
        [InlineData("1.05", "000000000105")]
        [InlineData("123.45", "000000012345")]
        [InlineData("1234.56", "000000123456")]
        [InlineData("12345.67", "000001234567")]
        [InlineData("123456.00", "")]
        public void ConvertStringAmountToByteArray_GivesSixBcdBytesOrNothingWhenTooLarge(string amount, string expected)
        {
            var bytes = ZVTHelper.ConvertStringAmountToByteArray(amount);
            // An empty array turns into "", so a too-large amount matches the empty expected
            // string.
            Assert.Equal(expected, Convert.ToHexString(bytes));
        }

        [Fact]
        public void HexToAscii_MapsTheCodePageUmlautsAndDropsControlBytes()
        {
            Assert.Equal("ÄÖÜäöüß", ZVTHelper.hexToAscii("8e999a849481e1"));
            // Between 4b and 21, the six bytes yield only a single line feed.
            Assert.Equal("OK\n!", ZVTHelper.hexToAscii("4f01024b050708ff0021"));
        }

        [Fact]
        public void ConvertStringToZVTObject_ReadsTheTagsUpToTheTlvContainer()
        {
            // Tag 0e holds 2812 and gives "12/28". Tags 22 (f0f8) and 3c (f0f0f5) carry their
            // length in the low nibbles of the F-prefixed bytes, here 8 and 5. Tag 06 starts the
            // TLV container that the test title stops at.
            string data = "2700" + "04000000001250" + "0b000007" + "0e2812" + "1940" + "22f0f8" + "6725000000001234"
                          + "2952500038" + "870042" + "8a0a" + "3cf0f0f5" + Hex("Hallo") + "0603010203";
            // The data is 53 bytes, so one length byte (35) after 040f is enough.
            string reply = "040f" + (data.Length / 2).ToString("x2") + data;

            var result = ZVTHelper.ConvertStringToZVTObject(reply);

            Assert.Equal("00", result.ReturnCode);
            // The expected text is built with the current culture, so the test holds whatever the
            // decimal separator is.
            Assert.Equal(12.5.ToString("0.##"), result.Betrag);
            Assert.Equal("000007", result.TANr);
            Assert.Equal("12/28", result.Ablaufdatum);
            Assert.Equal("40", result.Zahlungsart);
            Assert.Equal("6725000000001234", result.PAN);
            Assert.Equal("52500038", result.TerminalID);
            Assert.Equal("0042", result.ReceiptNr);
            Assert.Equal("Visa", result.CardName);
            Assert.Equal("Hallo", result.AdditionalText);

            // An unknown tag (3A) has no known length: the fields before it are kept.
            ZVT.Models.ZVTObject cut = null;
            // Tag 3a stops parsing: the amount read before it is kept, and the receipt number
            // after it stays null.
            TerminalTest.Finishes(() => cut = ZVTHelper.ConvertStringToZVTObject("040f0b2700" + "04000000001250" + "3a0001" + "870042"));
            Assert.Equal(12.5.ToString("0.##"), cut.Betrag);
            Assert.Null(cut.ReceiptNr);
        }

        [Fact]
        public void Process06d3Blockprinting_ReadsTheReceiptTypeAndTextLines()
        {
            // 1f07 with value 02 sets the receipt type. Each 07 tag is a text line, but the
            // one-byte 03 line adds nothing to the expected text.
            string tlv = "1f070102" + "0705" + Hex("Hallo") + "070103" + "0704" + Hex("Grün");
            // 0682 means a two-byte big-endian length follows: 20 bytes gives 0014.
            string block = "0682" + (tlv.Length / 2).ToString("x4") + tlv;
            int length = block.Length / 2;
            // After ff, the length goes low byte first: 24 bytes gives "1800".
            string packet = "06d3ff" + (length & 0xff).ToString("x2") + (length >> 8).ToString("x2") + block;

            var receipt = ZVTHelper.Process06d3Blockprinting(packet);

            Assert.Equal(ZVTReceiptType.CustomerReceipt, receipt.receiptType);
            Assert.Equal("Hallo\r\nGrün\r\n", receipt.receiptValue);

            // A short block: one-byte lengths, a text container 25, and an unknown tag at the end.
            string shortTlv = "1f070101" + "2507" + "0705" + Hex("Hallo") + "1f5a0100";
            // The short form has one-byte lengths for both the 06 block and the 06d3 packet. Value
            // 01 in 1f07 selects the merchant receipt.
            string shortBlock = "06" + (shortTlv.Length / 2).ToString("x2") + shortTlv;
            ZVT.Models.ReceiptObject shortReceipt = null;
            TerminalTest.Finishes(() => shortReceipt = ZVTHelper.Process06d3Blockprinting("06d3" + (shortBlock.Length / 2).ToString("x2") + shortBlock));
            Assert.Equal(ZVTReceiptType.MerchantReceipt, shortReceipt.receiptType);
            Assert.Equal("Hallo\r\n", shortReceipt.receiptValue);
        }

        [Fact]
        public void ECCardHelper_MapsNamesAndTypesBothWays()
        {
            Assert.Equal(ZVTCardTyp.girocard, ECCardHelper.StringToEcKarteName("girocard"));
            Assert.Equal(ZVTCardTyp.Undefinert, ECCardHelper.StringToEcKarteName("VISA"));
            Assert.Equal("Mastercard", ECCardHelper.ECCardTypToName(ZVTCardTyp.Mastercard));
            // The reverse mapping spells the name "Undefiniert", unlike the enum member.
            Assert.Equal("Undefiniert", ECCardHelper.ECCardTypToName(ZVTCardTyp.Undefinert));
        }

        /// <summary>
        /// The same payment type gives a different number on each terminal: girocard is 30 on
        /// Ingenico and 34 on CCV.
        /// </summary>
        [Theory]
        [InlineData(ZVTPaymentType.girocard, ZVTEcTerminal.Ingenico, 30)]
        [InlineData(ZVTPaymentType.girocard, ZVTEcTerminal.CCV, 34)]
        [InlineData(ZVTPaymentType.EuroELVOffline, ZVTEcTerminal.Ingenico, 0)]
        [InlineData(ZVTPaymentType.Undefiniert, ZVTEcTerminal.Verifone, 64)]
        public void GetPaymentTypeInt_DependsOnTheTerminal(ZVTPaymentType paymentType, ZVTEcTerminal terminal, int expected)
        {
            Assert.Equal(expected, ZVTHelper.GetPaymentTypeInt(paymentType, terminal));
        }
    }
}
