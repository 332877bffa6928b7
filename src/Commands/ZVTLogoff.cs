/*
 * Signs the register off from the terminal. GetAPDUBlock sends only class, instruction and a
 * length byte, with no data part. Handle connects, sends and passes the socket and this command to
 * ZVTHelper.HandleResponse, logging and rethrowing socket errors. GetStatus reads terminal replies
 * in a loop until one of four known codes arrives, acknowledges it, and then shuts down and closes
 * the socket.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;

using ZVT.Utility;
using System.Linq;

namespace ZVT.Commands {
    /// <summary>
    /// Abmeldung beim Kartenterminal durch den PC („Kasse“) beim Terminal. Jetzt wird gleichzeitig die Kommunikation getrennt
    /// </summary>
    public class ZVTLogoff : RequestCommand {
        private readonly ZVTClasses _logoffClass = ZVTClasses.Registration;
        private readonly ZVTInstr _logoffInstr = ZVTInstr.Logoff;
        int TerminalTyp = 0;

        private LogoffDataBlock LogOffDataBlock { get; set; }

        /// <summary>
        /// Logoff from terminal
        /// </summary>

        public ZVTLogoff() {
            ControlField.CLASS = _logoffClass;
            ControlField.INSTR = _logoffInstr;
            LogOffDataBlock = new LogoffDataBlock();
        }

        public override List<byte> GetAPDUBlock() {
            var apiBlock = new List<byte>();
            apiBlock.Add((byte)ControlField.CLASS);
            apiBlock.Add((byte)ControlField.INSTR);
            apiBlock.Add(Length);
            // With no data appended, EditLength sees only the three header bytes.
            EditLength(ref apiBlock);
            return apiBlock;
        }

        public override void Handle() {
            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));

            try
            {
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(CommandSocket, this);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde." +
                          "\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde." +
                          "\nFehlerdetails: " + ex.Message);
                throw ex;
            }
        }

        private void GetStatus() {
            bool retry = true;
            // A reply whose code matches none of the four cases leaves retry true, so the loop
            // reads the next reply. Only a matched code ends the loop.
            while (retry) {
                var response = ZVTHelper.GetECResponseString(CommandSocket);

                // The first two response elements are joined as text, so 84 and 9a give 849a. The
                // cases compare against lower-case hex.
                switch (response[0] + response[1]) {
                    case "8000":
                        log.Info("Logoff erfolgreich.");
                        // Every matched code, error codes included, is answered with
                        // ZVTSetup.success before the loop ends.
                        CommandSocket.Send(ZVTSetup.success);
                        retry = false;
                        break;
                    case "849a":
                        log.Error("Protokoll Error (Data Format Error) bzw. NAK");
                        CommandSocket.Send(ZVTSetup.success);
                        retry = false;
                        break;
                    case "84a0":
                        log.Error("84 a0 00 - Data Error(ZVT - Bitmap not support) bzw.NAK");
                        CommandSocket.Send(ZVTSetup.success);
                        retry = false;
                        break;
                    case "8483":
                        log.Error("unspezifischer Fehler, Passwort falsch, Parameter fehlerhaft");
                        CommandSocket.Send(ZVTSetup.success);
                        retry = false;
                        break;
                }
            }
            // After the loop the connection is shut down in both directions and closed, so this
            // socket cannot be used for another command.
            CommandSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
            CommandSocket.Close();
        }

        private static readonly ILog log = LogManager.GetLogger("ZVTLogoff");

        internal class LogoffDataBlock : BaseDatablock {
            public LogoffDataBlock() {
            }

            /// <summary>
            /// Returns an empty list, since the logoff carries no data.
            /// </summary>
            public override List<byte> GetDataBlock() {
                var dataBlock = new List<byte>();
                return dataBlock;
            }

            public override List<byte> GetTLVContainer() {
                throw new NotImplementedException();
            }
        }
    }
}
