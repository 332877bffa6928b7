/*
 * Reverses an earlier payment identified by its receipt number and logs the outcome and both
 * receipts. ZVTReversal sets the class and instruction and builds a ReversalDataBlock. That block
 * lays out the password, byte 0x87 with the receipt number in BCD, then byte 0x04 with the amount.
 * Handle connects, sends the frame and passes the replies to ZVTHelper.HandleResponse with this
 * object. It then logs ResponseObject's text and the receipts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using log4net;
using System.ComponentModel;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;
using ZVT.Utility;
using ZVT.ZVTEnums;
using RenveDor.Std.Commands.APDU;

namespace ZVT.Commands
{
    public class ZVTReversal : RequestCommand, INotifyPropertyChanged, IPrintMethod
    {

        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();
        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();

        private ReversalDataBlock reversal { get; set; }

        private static readonly object _lock = new object();

        private readonly ZVTClasses _reversalClass = ZVTClasses.Registration;
        private readonly ZVTInstr _reversalInstr = ZVTInstr.Reversal;

        /// <summary>
        /// The amount comes first and the password fourth, unlike ZVTRefund, where the password is
        /// the last argument.
        /// </summary>
        public ZVTReversal(string betrag, int receiptNo, ZVTPaymentType paymentType, string password, ZVTEcTerminal ecTerminal)
        {
            this.ControlField.CLASS = _reversalClass;
            this.ControlField.INSTR = _reversalInstr;
            this.reversal = new ReversalDataBlock(betrag, receiptNo, paymentType, password,ecTerminal);
        }
        public override List<byte> GetAPDUBlock()
        {
            List<byte> result = new List<byte>();

            // ControlField.CLASS (Byte 0)
            result.Add(((byte) this.ControlField.CLASS));

            // ControlField.INSTR (Byte 1)
            result.Add((byte) this.ControlField.INSTR);

            // Length 
            result.Add(this.Length);

            // Daten
            result.AddRange(this.reversal.GetDataBlock());

            // Update LengthByte
            this.EditLength(ref result);

            return result;
        }

        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTReversal");

        public override void Handle()
        {


            log.Debug(ZVTHelper.MakeNice(this.GetAPDUBlock()));
            try
            {
                this.CommandSocket.Connect(SocketFactory._remoteEP);
                this.CommandSocket.Send(this.GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(this.CommandSocket, this);
            }
            catch (System.Net.Sockets.SocketException exc)
            {

                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde.\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde.\nFehlerdetails: " + exc.Message);
                throw exc;
            }

            // ResponseObject starts as a new ZVTObject in the base class, so this null branch runs
            // only if something set it to null.
            if (this.ResponseObject != null)
            {

                log.Info(this.ResponseObject.GetLogText());
            }
            else
            {
                log.Info("ResponseObject ist null.");
            }


             log.Debug("Kundenbeleg:  " + ReceiptCustomer.ToString());
             log.Debug("Händlerbeleg:  " + ReceiptMerchant.ToString());

        }
    }

    /// <summary>
    /// Declared at namespace level, not nested in ZVTReversal, so other types in the assembly can
    /// use it.
    /// </summary>
    internal class ReversalDataBlock : BaseDatablock
    {
        String _betrag;
        int _receiptNo;
        ZVTPaymentType _paymentType;
        private ZVTEcTerminal _ecTerminal;


        public ReversalDataBlock(string betrag, int receiptNo, ZVTPaymentType paymentType, string password, ZVTEcTerminal ecTerminal)
        {
            this._betrag = betrag;
            this._receiptNo = receiptNo;
            this._paymentType = paymentType;
            this.Password = password;
            this._ecTerminal = ecTerminal;
        }

        // Datenblock mit Password-Word gefüllt zurückgeben

        public override List<byte> GetDataBlock()
        {
            List<byte> result = new List<byte>();

           
            result.AddRange(ZVTHelper.processPassword(this.Password));

            result.Add(0x87);  // Reversal-Belegnummer


            // The receipt number is padded to at least four digits before BCD conversion, so 42
            // becomes "0042"; PadLeft never trims, so 12345 stays five digits.
            result.AddRange(ZVTHelper.stringToBCD(_receiptNo.ToString().PadLeft(4, '0')));

            result.Add(0x04);
            // The amount string goes to ZVTHelper for conversion unchanged.
            result.AddRange(ZVTHelper.ConvertStringAmountToByteArray(_betrag));

            return result;
        }

        public override List<byte> GetTLVContainer()
        {
            // GetDataBlock never calls this, so no TLV container is sent.
            throw new NotSupportedException();
        }
    }

}
