/*
 * Encodes a list of display lines into the byte block that ZVTDisplayText sends. GetDataBlock
 * calls DisplayText, which tags each line by position and writes a two-byte length followed by the
 * line's ASCII bytes. After all lines it appends the fixed bytes F9 00 F0 00.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZVT.Commands.APDU;

namespace ZVT.Commands {
    class DisplayDataBlock : BaseDatablock {
        private List<string> _displayText;
        public DisplayDataBlock(List<string> displayText) {
            _displayText = displayText;
        }

        /// <summary>
        /// An empty list yields only the four trailing bytes F9 00 F0 00.
        /// </summary>
        public override List<byte> GetDataBlock() {
            var displayDataBlock = new List<byte>();
            displayDataBlock.AddRange(DisplayText(_displayText));
            displayDataBlock.Add(0xF9);
            displayDataBlock.Add(0x00);
            displayDataBlock.Add(0xF0);
            displayDataBlock.Add(0x00);
            return displayDataBlock;
        }

        /// <summary>
        /// Each line gets tag F1, F2, … by position, then a two-byte length where the first byte F0
        /// to F9 holds the tens digit and the second byte F0 plus the units digit. Example: a
        /// 25-character line gives F2 F5.
        /// </summary>
        private List<byte> DisplayText(List<string> displayText) {
            var ddText = new List<byte>();
            // This position counter starts at 1, so the first line is tagged F1 and the third F3.
            // It advances for every line, whichever branch that line took.
            var j = 1;
            foreach (var text in displayText) {
                ddText.Add((byte)(0xF0 + j));
                var bText = System.Text.Encoding.ASCII.GetBytes(text);
                // Zero to nine characters take this branch with a tens byte of F0. A 7-character
                // line gets F0 F7, and an empty line gets F0 F0 with no text after it.
                if (text.Length < 0xA) {
                    ddText.Add(0xF0);
                    ddText.Add(Convert.ToByte(0xF0 + text.Length));
                    foreach (var bText1 in bText) {
                        ddText.Add(bText1);
                    }
                }
                else if (text.Length > 0x9 && text.Length < 0x14) {
                    ddText.Add(0xF1);
                    ddText.Add(Convert.ToByte(0xF0 + text.Length - 0xA));
                    foreach (var bText1 in bText) {
                        ddText.Add(bText1);
                    }
                }
                else if (text.Length > 0x13 && text.Length < 0x1E) {
                    ddText.Add(0xF2);
                    ddText.Add(Convert.ToByte(0xF0 + text.Length - 0x14));
                    foreach (var bText1 in bText) {
                        ddText.Add(bText1);
                    }
                }
                else if (text.Length > 0x1D && text.Length < 0x28) {
                    ddText.Add(0xF3);
                    ddText.Add(Convert.ToByte(0xF0 + text.Length - 0x1E));
                    foreach (var bText1 in bText) {
                        ddText.Add(bText1);
                    }
                }
                else if (text.Length > 0x27 && text.Length < 0x64) {
                    ddText.Add(Convert.ToByte(0xF0 + text.Length / 0xA));
                    ddText.Add(Convert.ToByte(0xF0 + text.Length % 0xA));
                    foreach (var bText1 in bText) {
                        ddText.Add(bText1);
                    }
                }
                j++;
            }
            return ddText; 
        }

        /// <summary>
        /// Returns null instead of an empty list, so a caller must check the result before using
        /// it.
        /// </summary>
        public override List<byte> GetTLVContainer() {
            return null;
        }
    }
}
