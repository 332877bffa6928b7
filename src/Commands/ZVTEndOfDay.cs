/*
 * Asks the terminal to run end of day. The constructor sets class and instruction and builds an
 * EndOfDayDataBlock from the password and terminal type. GetAPDUBlock joins class, instruction,
 * length and the processed password bytes. Handle connects, sends and passes the socket and this
 * command to ZVTHelper.HandleResponse, then logs the merchant receipt builder.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;

using ZVT.Utility;

namespace ZVT.Commands {
    /// <summary>
    ///     Run End of Day (SettleMent) on Terminal
    /// </summary>
    public class ZVTEndOfDay : RequestCommand, IPrintMethod, INotifyPropertyChanged {
        private readonly ZVTClasses _endOfDayClass = ZVTClasses.Registration;
        private readonly ZVTInstr _endOfDayInstr = ZVTInstr.EndOfDay;

        private EndOfDayDataBlock _endOfDayDataBlock { get; set; }

        /// <summary>
        /// Run End of Day (Settlement) on terminal
        /// </summary>
        /// <param name="password">Enter password</param>
        public ZVTEndOfDay(string password, ZVTEnums.ZVTEcTerminal ecTyp) {
            // Class and instruction go into the base class's ControlField, from which GetAPDUBlock
            // reads the first two bytes.
            ControlField.CLASS = _endOfDayClass;
            ControlField.INSTR = _endOfDayInstr;
            _endOfDayDataBlock = new EndOfDayDataBlock(password, ecTyp);
        }

        public override List<byte> GetAPDUBlock() {
            var apiBlock = new List<byte>();
            apiBlock.Add((byte)ControlField.CLASS);
            apiBlock.Add((byte)ControlField.INSTR);
            apiBlock.Add(Length);
            // The data part is only what ZVTHelper.processPassword returns for the password.
            apiBlock.AddRange(_endOfDayDataBlock.GetDataBlock());
            EditLength(ref apiBlock);
            return apiBlock;
        }

        public override void Handle() {
            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));

            try {
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(CommandSocket, this);
            } catch (System.Net.Sockets.SocketException ex) {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde." +
                          "\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde." +
                          "\nFehlerdetails: " + ex.Message);
                throw ex;
            }
            // Reached only when no socket exception was thrown. It logs whatever text
            // ReceiptMerchant holds at that point, which is an empty string if nothing was
            // appended.
            log.Debug(ReceiptMerchant.ToString());
        }

        #region Properties for INotifyPropertyChangedInterface and ReceiptBuilders

        /// <summary>
        /// Both builders start empty rather than null, so the ToString in Handle works without
        /// either one being set first.
        /// </summary>
        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();

        #endregion Properties for INotifyPropertyChangedInterface and ReceiptBuilders

        private static readonly ILog log = LogManager.GetLogger("ZVTEndOfDay");

        internal class EndOfDayDataBlock : BaseDatablock {
            private ZVTEnums.ZVTEcTerminal _ecTyp { get; set; }
            public EndOfDayDataBlock(string password, ZVTEnums.ZVTEcTerminal terminalType) {
                Password = password;
                _ecTyp = terminalType;
            }


            public override List<byte> GetDataBlock() {
                var dataBlock = new List<byte>();
                dataBlock.AddRange(ZVTHelper.processPassword(Password));

                return dataBlock;
            }

            /// <summary>
            /// Throws NotImplementedException rather than returning a container.
            /// </summary>
            public override List<byte> GetTLVContainer() {
                throw new NotImplementedException();
            }
        }
    }
}
