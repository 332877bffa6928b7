/*
 * Sends a refund request for a given amount and logs the outcome and both receipts. The
 * constructor always builds its data block with ZVTEcTerminal.WorlineXenta and
 * ZVTPaymentType.Undefiniert, whatever terminal is in use. The block puts the password in front of
 * the bytes BookDataBlock produces for the amount. Handle connects, sends the frame and lets
 * ZVTHelper.HandleResponse process the replies with this object. It then logs ResponseObject's
 * text and the customer and merchant receipts.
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
using ZVT.Extensions;
using ZVT.Interfaces;
using ZVT.Utility;
using ZVT.ZVTEnums;
using RenveDor.Std.Commands.APDU;

namespace ZVT.Commands
{
    public class ZVTRefund : RequestCommand, INotifyPropertyChanged, IPrintMethod
    {

        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();
        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();

        private RefundDataBlock _refundDataBlock { get; set; }

        private static readonly object _lock = new object();

        private readonly ZVTClasses _refundClass = ZVTClasses.Registration;
        private readonly ZVTInstr _refundInstr = ZVTInstr.Refund;

        /// <summary>
        /// The amount arrives as a string and is passed on unparsed to BookDataBlock.
        /// </summary>
        public ZVTRefund(string betrag, string password)
        {
            this.ControlField.CLASS = _refundClass;
            this.ControlField.INSTR = _refundInstr;
            this._refundDataBlock = new RefundDataBlock(password, betrag, ZVTEcTerminal.WorlineXenta, ZVTPaymentType.Undefiniert);
        }
        public override List<byte> GetAPDUBlock()
        {
            // Frame layout: class, instruction, a placeholder length byte that EditLength later
            // sets to the data size, then the password followed by the booking data.
            List<byte> result = new List<byte>();

            // ControlField.CLASS (Byte 0)
            result.Add(((byte)this.ControlField.CLASS));

            // ControlField.INSTR (Byte 1)
            result.Add((byte)this.ControlField.INSTR);

            // Length 
            result.Add(this.Length);

            // Daten
            result.AddRange(this._refundDataBlock.GetDataBlock());

            // Update LengthByte
            this.EditLength(ref result);

            return result;
        }

        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTRefund");

        public override void Handle()
        {

            // GetAPDUBlock runs twice in Handle, once for this log line and once for sending; each
            // call builds a new list.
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
                // Rethrows after logging, so the ResponseObject and receipt logging below run only
                // when the exchange raised no exception.
                throw exc;
            }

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

        internal class RefundDataBlock : BookDataBlock
        {
            public RefundDataBlock(string password, string amount, ZVTEcTerminal terminalType, ZVTPaymentType paymentType)
                : base(amount, terminalType, paymentType)
            {
                this.Password = password;
            }

            // Datenblock mit Password-Word gefüllt zurückgeben

            public override List<byte> GetDataBlock()
            {
                List<byte> result = new List<byte>();

                result.AddRange(ZVTHelper.processPassword(this.Password));
                // Order matters: the password bytes come before the base booking data.
                result.AddRange(base.GetDataBlock());

                return result;
            }
        }
    }

}
