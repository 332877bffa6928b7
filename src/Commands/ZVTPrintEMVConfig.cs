/*
 * Asks the terminal to print its EMV configuration. The constructor sets class and instruction and
 * stores the password in a PrintEMVConfigDataBlock; the class is the enum member named
 * DisplayImage. GetAPDUBlock appends the processed password after class, instruction and length.
 * Handle connects, sends, passes the socket and this command to ZVTHelper.HandleResponse, and
 * rethrows socket errors after logging them. Finally it logs the merchant receipt builder.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;

using ZVT.Utility;

namespace ZVT.Commands {
    /// <summary>
    ///     Print EMV configuration on Terminal
    /// </summary>
    public class ZVTPrintEMVConfig : RequestCommand, IPrintMethod {
        /// <summary>
        /// The class value is ZVTClasses.DisplayImage. The display text, end of day, logoff and
        /// pre-authorization commands use ZVTClasses.Registration instead.
        /// </summary>
        private readonly ZVTClasses _printEMVConfigClass = ZVTClasses.DisplayImage;
        private readonly ZVTInstr _printEMVConfigInstr = ZVTInstr.PrintEMVConfig;

        private PrintEMVConfigDataBlock _printEMVConfigDataBlock { get; set; }

        /// <summary>
        /// Print EMV configuration on terminal
        /// </summary>
        /// <param name="password">Enter password</param>
        public ZVTPrintEMVConfig(string password) {
            ControlField.CLASS = _printEMVConfigClass;
            ControlField.INSTR = _printEMVConfigInstr;
            _printEMVConfigDataBlock = new PrintEMVConfigDataBlock(password);
        }

        public override List<byte> GetAPDUBlock() {
            var apiBlock = new List<byte>();
            apiBlock.Add((byte)ControlField.CLASS);
            apiBlock.Add((byte)ControlField.INSTR);
            apiBlock.Add(Length);
            apiBlock.AddRange(_printEMVConfigDataBlock.GetDataBlock());
            EditLength(ref apiBlock);
            return apiBlock;
        }

        public override void Handle() {
            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));

            try {
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(CommandSocket, this);
            }
            catch (System.Net.Sockets.SocketException ex) {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde." +
                          "\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde." +
                          "\nFehlerdetails: " + ex.Message);
                throw ex;
            }
            // Only the merchant receipt is logged; ReceiptCustomer is not logged here.
            log.Debug(ReceiptMerchant.ToString());
        }

        #region Properties for INotifyPropertyChangedInterface and ReceiptBuilders

        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();


            #endregion Properties for INotifyPropertyChangedInterface and ReceiptBuilders

            /// <summary>
            /// This logger is registered under the name ZVTEndOfDay, so this command's entries
            /// appear under the same logger name as ZVTEndOfDay's.
            /// </summary>
            private static readonly ILog log = LogManager.GetLogger("ZVTEndOfDay");

        /// <summary>
        /// It has the same password-only layout as ZVTEndOfDay.EndOfDayDataBlock, but no terminal
        /// type.
        /// </summary>
        internal class PrintEMVConfigDataBlock : BaseDatablock {
            public PrintEMVConfigDataBlock(string password) {
                Password = password;
            }


            /// <summary>
            /// The data part is exactly what ZVTHelper.processPassword returns for the stored
            /// password.
            /// </summary>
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
