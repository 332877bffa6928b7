/*
 * Wraps an image file's bytes behind a fixed 30-byte header of nested tag and length fields, then
 * fills in those lengths once the image size is known. GetDataBlock first takes the header from
 * DisplayImage and then calls getImageArrFromPath. That method loads the image, re-encodes it and
 * stores five lengths as four-digit hex strings in fields. Only after that call can the header
 * bytes be overwritten from those strings. Each length is the length nested inside it plus the
 * fixed header bytes that lie between the two fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using ZVT.Commands.APDU;
using log4net;
using System.IO;

namespace ZVT.Commands {
    class DisplayImageDataBlock : BaseDatablock {
        private string _imageFilepath;
        private ILog _log;

        /// <summary>
        /// The lengths run outward from the innermost one, which is the image byte count. Each Hex
        /// field holds the same value as four upper-case hex digits.
        /// </summary>
        private int _lengthTagDD = 0;
        private int _lengthTagFF10 = 0;
        private int _lengthTagFFD803 = 0;
        private int _lengthTag06 = 0;
        private int _lengthTag0F19 = 0;

        private string _lengthTagDDHex = "";
        private string _lengthTagFF10Hex = "";
        private string _lengthTagFFD803Hex = "";
        private string _lengthTag06Hex = "";
        private string _lengthTag0F19Hex = "";
        public DisplayImageDataBlock(string imageFilepath, ILog log) {
            _imageFilepath = imageFilepath;
            _log = log;
        }

        public override List<byte> GetDataBlock() {
            var displayDataBlock = new List<byte>();
            displayDataBlock.AddRange(DisplayImage());
            displayDataBlock.AddRange(getImageArrFromPath(_imageFilepath));

            // The outermost length is written low byte first, and the four inner ones high byte
            // first. For a 1000-byte image, DD is 03E8 at indexes 28 and 29, FF10 is 03EF at 21
            // and 22, and FFD803 is 03F9 at 11 and 12. 06 is 03FF at 5 and 6, and 0F19 is 0403,
            // written as 03 04 at 1 and 2.
            displayDataBlock[1] = (byte)Convert.ToInt32(_lengthTag0F19Hex[2].ToString() + _lengthTag0F19Hex[3].ToString(), 16);
            displayDataBlock[2] = (byte)Convert.ToInt32(_lengthTag0F19Hex[0].ToString() + _lengthTag0F19Hex[1].ToString(), 16);

            displayDataBlock[5] = (byte)Convert.ToInt32(_lengthTag06Hex[0].ToString() + _lengthTag06Hex[1].ToString(), 16);
            displayDataBlock[6] = (byte)Convert.ToInt32(_lengthTag06Hex[2].ToString() + _lengthTag06Hex[3].ToString(), 16);

            displayDataBlock[11] = (byte)Convert.ToInt32(_lengthTagFFD803Hex[0].ToString() + _lengthTagFFD803Hex[1].ToString(), 16);
            displayDataBlock[12] = (byte)Convert.ToInt32(_lengthTagFFD803Hex[2].ToString() + _lengthTagFFD803Hex[3].ToString(), 16);

            displayDataBlock[21] = (byte)Convert.ToInt32(_lengthTagFF10Hex[0].ToString() + _lengthTagFF10Hex[1].ToString(), 16);
            displayDataBlock[22] = (byte)Convert.ToInt32(_lengthTagFF10Hex[2].ToString() + _lengthTagFF10Hex[3].ToString(), 16);

            displayDataBlock[28] = (byte)Convert.ToInt32(_lengthTagDDHex[0].ToString() + _lengthTagDDHex[1].ToString(), 16);
            displayDataBlock[29] = (byte)Convert.ToInt32(_lengthTagDDHex[2].ToString() + _lengthTagDDHex[3].ToString(), 16);

            return displayDataBlock;
        }

        private List<byte> DisplayImage() {
            var header = new List<byte>()
            {
                0xFF,0x00,0x00,0x06,0x82,0x00,0x00,
                0xff,0xd8,
                0x03,0x82,0x00,0x00,
                0xDF,0x10,0x02,0x00,0x00,
                0xFF,0x10,0x82,0x00,0x00,
                0xc0,0x01,0x01,
                0xDD,0x82,0x00,0x00
            };
            return header;
        }
        private List<byte> getImageArrFromPath(string path) {
            Image imgFromFile = null;

            try {
                imgFromFile = Image.FromFile(path);
            }
            catch (System.Exception) {
                _log.Error("Angegebenes Bild konnte nicht gefunden werden.");
                throw;
            }

            // A missing or unreadable file throws above with its own cause, after it has been logged.
            _lengthTagDD = imgToByteArray(imgFromFile).Count;
            _lengthTagDDHex = ToHexString(_lengthTagDD);

            // The 7 counts the header bytes after this field's own length bytes up to the image:
            // C0 01 01 DD 82 plus DD's two length bytes.
            _lengthTagFF10 = _lengthTagDD + 7;
            _lengthTagFF10Hex = ToHexString(_lengthTagFF10);

            _lengthTagFFD803 = _lengthTagFF10 + 10;
            _lengthTagFFD803Hex = ToHexString(_lengthTagFFD803);

            _lengthTag06 = _lengthTagFFD803 + 6;
            _lengthTag06Hex = ToHexString(_lengthTag06);

            _lengthTag0F19 = _lengthTag06 + 4;
            _lengthTag0F19Hex = ToHexString(_lengthTag0F19);

            var imageBytes = imgToByteArray(imgFromFile);
            imgFromFile.Dispose();
            return imageBytes;
        }

        /// <summary>
        /// Save writes the image again in the format it was read from. The bytes are therefore a
        /// fresh encoding and need not match the file byte for byte.
        /// </summary>
        public List<byte> imgToByteArray(Image img) {
            using (var ms = new MemoryStream()) {
                img.Save(ms, img.RawFormat);
                return ms.ToArray().ToList();
            }
        }

        public static string ToHexString(int decValue) {
            // X4 pads to at least four upper-case hex digits; for example, 1027 gives 0403.
            var hexValue = decValue.ToString("X4");
            return hexValue;
        }

        public override List<byte> GetTLVContainer() {
            return null;
        }
    }
}
