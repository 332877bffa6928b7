/*
 * Sends a list of text lines to the terminal for display. The constructor sets the command's class
 * and instruction and wraps the lines in a DisplayDataBlock. GetAPDUBlock places class,
 * instruction, a length byte and that block in order. Handle connects, sends the block and passes
 * the socket and this command to ZVTHelper.HandleResponse.
 */
using log4net;
using System.Collections.Generic;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Utility;

namespace ZVT.Commands {
    public class ZVTDisplayText : RequestCommand {
        private readonly ZVTClasses _displayTextClass = ZVTClasses.Registration;
        private readonly ZVTInstr _displayTextInstr = ZVTInstr.DisplayText;
        private DisplayDataBlock _displayDataBlock { get; }

        /// <summary>
        ///     AP-DisplayText
        /// </summary>
        /// <param name="displayText"></param>
        public ZVTDisplayText(List<string> displayText) {
            ControlField.CLASS = _displayTextClass;
            ControlField.INSTR = _displayTextInstr;
            _displayDataBlock = new DisplayDataBlock(displayText);
        }

        public override List<byte> GetAPDUBlock() {
            var apiBlock = new List<byte>();
            apiBlock.Add((byte)ControlField.CLASS);
            apiBlock.Add((byte)ControlField.INSTR);
            // The length byte is added before the data, and EditLength runs only after the data
            // block is appended, so it works on the complete list.
            apiBlock.Add(Length);
            apiBlock.AddRange(_displayDataBlock.GetDataBlock());
            EditLength(ref apiBlock);
            return apiBlock;
        }

        public override void Handle() {
            // The block is built once for the debug log and a second time for sending.
            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));
            try {
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(CommandSocket, this);
            }
            catch (System.Net.Sockets.SocketException ex) {
                // Only socket errors are caught here. They are logged with a hint to check
                // address, port and ZVT activation on the terminal, then thrown again.
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde." +
                          "\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde." +
                          "\nFehlerdetails: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// This logger is registered under the name ZVTHelper, so this class's entries appear under
        /// that name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZVTHelper");
    }
}
