/*
 * Sends a command that displays an image file on the payment terminal. The constructor sets class
 * and instruction and builds a DisplayImageDataBlock from the file path and this class's logger.
 * GetAPDUBlock puts only the class and instruction bytes in front of that block's bytes; unlike
 * the other commands it adds no length byte and does not call EditLength. Handle first checks that
 * the file loads as an image, then connects, sends and leaves reading to ZVTHelper.HandleResponse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;
using ZVT.Utility;
using ZVT.ZVTEnums;
using log4net;
using System.Net.Sockets;
using ZVT.Extensions;
using System.Linq;
using System.Security.Policy;

namespace ZVT.Commands
{
    public class ZVTDisplayImage : RequestCommand
    {
        #region private Props
        /// <summary>
        /// Entries from this class are logged under the name "ZVTHelper".
        /// </summary>
        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTHelper");

        #endregion

        #region Data Blocks
        /// <summary>
        /// Get-only, so it is set once in the constructor and cannot be replaced later.
        /// </summary>
        private DisplayImageDataBlock _displayDataBlock { get; }
        #endregion

        #region Byte Arrays
        private readonly ZVTClasses _displayImageClass = ZVTClasses.DisplayImage;
        private readonly ZVTInstr _displayImageInstr = ZVTInstr.DisplayImage;
        #endregion

        #region Properties
        private string _filepathImage { get; set; }
        public bool isSuccess { get; set; } = false;

        #endregion

        public ZVTDisplayImage(string filepath)
        {
            ControlField.CLASS = _displayImageClass;
            ControlField.INSTR = _displayImageInstr;
            _filepathImage = filepath;
            // The data block gets the path, not the loaded image, and also the logger for its own
            // messages.
            _displayDataBlock = new DisplayImageDataBlock(filepath, log);
        }


        /// <summary>
        /// The result is the class byte, the instruction byte, then the block's bytes as they are.
        /// </summary>
        public override List<byte> GetAPDUBlock()
        {
            List<byte> apdu = new List<byte>();

            apdu.Add((byte)ControlField.CLASS);
            apdu.Add((byte)ControlField.INSTR);
            apdu.AddRange(_displayDataBlock.GetDataBlock());

            return apdu;

        }

        public override void Handle()
        {

            // A missing or unreadable file is logged and nothing is sent. The loaded image is
            // disposed at once, so the file is not kept locked.
            Image image = null;

            try
            {
                 // Loading the file is only a check here; the sent bytes come from the data block.
                 image = Image.FromFile(_filepathImage);
                 image.Dispose();
            }
            catch (Exception e)
            {
                log.Error("Angegebene Datei konnte nicht gefunden werden!");
                // Returning means the caller gets no exception, only the log entry.
                return;
            }

            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));

            try
            {
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());

                ZVTHelper.HandleResponse(CommandSocket, this);

            }
            catch (SocketException se)
            {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde.\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde.\nFehlerdetails: " + se.Message);
                // Logged with a setup hint and thrown again.
                throw se;
            }

        }
    }
}
