/*
 * Builds and sends the same authorization APDU as the normal authorization command, from a
 * BookDataBlock with the same class and instruction. The constructor also logs a warning banner
 * saying the command is meant only for testing and receipt acceptance and that payments made with
 * it always fail. Handle connects to the endpoint held by SocketFactory, sends the APDU, hands the
 * socket and this command to ZVTHelper.HandleResponse and then logs the response object and both
 * receipts. The class also implements IFailedMethod.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Text;

using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Extensions;
using ZVT.Interfaces;
using ZVT.Utility;
using RenveDor.Std.Commands.APDU;
using ZVT.ZVTEnums;

namespace ZVT.Commands
{
    public class ZVTAuthorizationTestFailed : RequestCommand, INotifyPropertyChanged, IPrintMethod, IFailedMethod
    {
        #region private Props
        private static readonly object _lock = new object();
        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTAuthorizationTestFailed");

        #endregion

        #region Data Blocks
        /// <summary>
        /// Set once in the constructor and encoded anew each time GetAPDUBlock runs.
        /// </summary>
        private BookDataBlock AuthDatablock { get; set; }
        #endregion

        #region Byte Arrays
        /// <summary>
        /// Copied into ControlField by the constructor; these become the first two APDU bytes.
        /// </summary>
        private readonly ZVTClasses _authorizationClass = ZVTClasses.Registration;
        private readonly ZVTInstr _authorizationInstr = ZVTInstr.Authorization;
        #endregion

        #region Properties
        /// <summary>
        /// Nothing in this class writes to the receipts; Handle only logs them after the response
        /// has been handled.
        /// </summary>
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();

        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="betrag">Amount</param>
        /// <param name="TerminalType"> Type of ec terminal</param>
        /// <param name="PaymentType">type of payment</param>
        public ZVTAuthorizationTestFailed(string betrag, ZVTEcTerminal TerminalType, ZVTPaymentType PaymentType)
        {
            ControlField.CLASS = _authorizationClass;
            ControlField.INSTR = _authorizationInstr;
            AuthDatablock = new BookDataBlock(betrag, TerminalType, PaymentType);
            // The banner is logged at Warn level each time an instance is built, not when it is
            // sent.
            log.Warn("+--------------------------------------------------------------+");
            log.Warn("|            !!!! WARNUNG - WARNUNG - WARNUNG !!!!             |");
            log.Warn("| Diese Funktion ist nicht für den Produktivbetrieb bestimmt!  |");
            log.Warn("| Bitte verwenden Sie diese Funktion lediglich für den         |");
            log.Warn("| Testbetrieb und für die Belegabnahme!                        |");
            log.Warn("|     Zahlung mit dieser Funktion schlagen immer fehl!!!       |");
            log.Warn("+--------------------------------------------------------------+");
        }

        /// <summary>
        /// Layout is class byte, instruction byte, length byte, data; EditLength runs last because
        /// it works on the complete list.
        /// </summary>
        public override List<byte> GetAPDUBlock()
        {
            List<byte> apdu = new List<byte>();

            apdu.Add((byte)ControlField.CLASS);
            apdu.Add((byte)ControlField.INSTR);
            apdu.Add(this.Length);
            apdu.AddRange(AuthDatablock.GetDataBlock());

            EditLength(ref apdu);

            return apdu;

        }

        public override void Handle()
        {
            // GetAPDUBlock runs here for the log and again for sending.
            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));

            try
            {
                // The endpoint comes from ZVTSetup.SetupZVT, which has to run first.
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());

                ZVTHelper.HandleResponse(CommandSocket, this);

            }
            catch (SocketException se)
            {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde.\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde.\nFehlerdetails: " + se.Message);
                // Logged with a setup hint and thrown again to the caller.
                throw se;
            }

            // ResponseObject may be null after handling, so it is checked before GetLogText.
            if (ResponseObject != null)
                log.Info(ResponseObject.GetLogText());
            else
                log.Info("ResponseObject ist null.");

            log.Debug("Kundenbeleg:  " + ReceiptCustomer.ToString());
            log.Debug("Händlerbeleg:  " + ReceiptMerchant.ToString());

        }

        #region Block
        /// <summary>
        /// Registration authorization packet data block
        /// </summary>
        internal class AuthorizationDatablock : BaseDatablock
        {
            private string _amount;
            private ZVTEcTerminal _terminalType;
            private ZVTPaymentType _paymentType;

            #region Constructor
            public AuthorizationDatablock(string amount, ZVTEcTerminal terminalType, ZVTPaymentType paymentType)
            {
                _amount = amount;
                _terminalType = terminalType;
                _paymentType = paymentType;

            }
            #endregion

            #region Methods


            /// <summary>
            /// Only the amount field, prefixed 0x04, is encoded here; the command sends
            /// BookDataBlock, which adds the payment type.
            /// </summary>
            public override List<byte> GetDataBlock()
            {
                List<byte> datablock = new List<byte>();

                // amount
                datablock.Add(0x04);
                // Amount bytes follow the 0x04 tag; the payment type is not encoded.
                datablock.AddRange(ZVTHelper.ConvertStringAmountToByteArray(_amount));

                // payment type
                if (_paymentType != ZVTPaymentType.Undefiniert)
                {
                }

                return datablock;
            }

            /// <summary>
            /// Returns a single zero byte.
            /// </summary>
            public override List<byte> GetTLVContainer()
            {
                List<byte> datablock = new List<byte>();

                // payment Type
                datablock.Add(0x00);

                return datablock;
            }


            #endregion
        }
        #endregion

    }
}
