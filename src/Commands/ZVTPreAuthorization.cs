/*
 * Pre-authorizes an amount on the terminal. The constructor sets class and instruction and builds
 * a BookDataBlock from the amount, terminal type and payment type. GetAPDUBlock appends that
 * block's bytes after class, instruction and length. Handle connects, sends, lets
 * ZVTHelper.HandleResponse process the reply with this command, and then logs ResponseObject's
 * text and both receipt builders. The nested PreAuthorizationDatablock encodes the amount on its
 * own as tag 0x04 followed by the amount bytes.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;

using ZVT.Utility;
using RenveDor.Std.Commands.APDU;
using System.Linq;

namespace ZVT.Commands {
    /// <summary>
    /// Pre Authorization of amount on terminal.
    /// </summary>
    public class ZVTPreAuthorization : RequestCommand, INotifyPropertyChanged, IPrintMethod {
        private static readonly object _lock = new object();

        private readonly ZVTClasses _preAuthorizationClass = ZVTClasses.Registration;
        private readonly ZVTInstr _preAuthorizationInstr = ZVTInstr.PreAuthorization;

        private BookDataBlock AuthDatablock { get; set; }

        /// <summary>
        /// Pre-Authorization of an amount on terminal
        /// </summary>
        /// <param name="betrag">Amount to Pre-Authorization</param>
        public ZVTPreAuthorization(string betrag, ZVTEnums.ZVTEcTerminal TerminalType, ZVTEnums.ZVTPaymentType PaymentType) {
            ControlField.CLASS = _preAuthorizationClass;
            ControlField.INSTR = _preAuthorizationInstr;
            // The payload comes from BookDataBlock, not from the nested PreAuthorizationDatablock
            // below.
            AuthDatablock = new BookDataBlock(betrag, TerminalType, PaymentType);
        }

        public override List<byte> GetAPDUBlock() {
            var apiBlock = new List<byte>();
            apiBlock.Add((byte)ControlField.CLASS);
            apiBlock.Add((byte)ControlField.INSTR);
            apiBlock.Add(Length);
            apiBlock.AddRange(AuthDatablock.GetDataBlock());
            EditLength(ref apiBlock);
            return apiBlock;
        }

        public override void Handle() {
            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));

            try {
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(CommandSocket, this);
            } catch (SocketException ex) {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde." +
                          "\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde." +
                          "\nFehlerdetails: " + ex.Message);
                throw ex;
            }
            //return values

            if (ResponseObject != null) {
                log.Info(ResponseObject.GetLogText());
            }
            else {
                log.Info("ResponseObject ist null.");
            }

            // Both receipts are logged at debug level even when they are empty.
            log.Debug("Kundenbeleg:  " + ReceiptCustomer.ToString());
            log.Debug("Händlerbeleg:  " + ReceiptMerchant.ToString());
        }

        #region Properties for INotifyPropertyChangedInterfaceand ReceiptBuilders

        /// <summary>
        /// These start empty, so the logging in Handle always has a builder to call ToString on.
        /// </summary>
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();
        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();

        #endregion Properties for INotifyPropertyChangedInterfaceand ReceiptBuilders

        private static readonly ILog log = LogManager.GetLogger("ZVTPreAuthorization");

        internal class PreAuthorizationDatablock : BaseDatablock {
            private string _amount;
            private ZVTEnums.ZVTEcTerminal _terminalType;
            private ZVTEnums.ZVTPaymentType _paymentType;
            public PreAuthorizationDatablock(string amount, ZVTEnums.ZVTEcTerminal terminalType, ZVTEnums.ZVTPaymentType paymentType) {
                _amount = amount;
                _terminalType = terminalType;
                _paymentType = paymentType;
            }

            public override List<byte> GetDataBlock() {
                var dataBlock = new List<byte>();
                // 0x04 precedes the amount; the reversal block marks the same byte as the amount
                // tag.
                dataBlock.Add(0x04);
                // The amount string is passed as given, and
                // ZVTHelper.ConvertStringAmountToByteArray converts it to bytes.
                dataBlock.AddRange(ZVTHelper.ConvertStringAmountToByteArray(_amount));
                return dataBlock;
            }

            public override List<byte> GetTLVContainer() {
                throw new NotImplementedException();
            }
        }
    }
}
