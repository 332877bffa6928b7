/*
 * Reverses a pre-authorization on the terminal. The constructor hands amount, receipt number,
 * payment type, password and terminal type to ZVTPreAuthorizationReversalDataBlock. Its
 * GetDataBlock writes the receipt number under tag 0x87 and the amount under tag 0x04.
 * GetAPDUBlock frames those bytes with class, instruction and length. Handle connects, sends, lets
 * ZVTHelper.HandleResponse process the reply with this command, and logs the response text and
 * both receipt builders.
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
using System.Linq;

namespace ZVT.Commands {
    /// <summary>
    /// Reversal operation
    /// </summary>
    public class ZVTPreAuthorizationReversal : RequestCommand, INotifyPropertyChanged, IPrintMethod {
        private static readonly object _lock = new object();

        private readonly ZVTClasses _preAuthorizationReversalClass = ZVTClasses.Registration;
        private readonly ZVTInstr _preAuthorizationReversalInstr = ZVTInstr.PreAuthorizationReversal;
        
        private ZVTPreAuthorizationReversalDataBlock reversal { get; set; }

        #region Properties for INotifyPropertyChangedInterfaceand ReceiptBuilders

        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();
        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();

        #endregion Properties for INotifyPropertyChangedInterfaceand ReceiptBuilders


        public ZVTPreAuthorizationReversal(string betrag, long receiptNo, ZVTEnums.ZVTPaymentType paymentType, string password, ZVTEnums.ZVTEcTerminal ecTerminal) {
            ControlField.CLASS = _preAuthorizationReversalClass;
            ControlField.INSTR = _preAuthorizationReversalInstr;
            reversal = new ZVTPreAuthorizationReversalDataBlock(betrag, receiptNo, paymentType, password, ecTerminal);
        }

        public override List<byte> GetAPDUBlock() {
            var apiBlock = new List<byte>();
            apiBlock.Add((byte)ControlField.CLASS);
            apiBlock.Add((byte)ControlField.INSTR);
            apiBlock.Add(Length);
            apiBlock.AddRange(reversal.GetDataBlock());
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
            catch (SocketException ex)
            {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde." +
                          "\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde." +
                          "\nFehlerdetails: " + ex.Message);
                throw ex;
            }
            //return values

            if (ResponseObject != null)
            {
                log.Info(ResponseObject.GetLogText());
            }
            else
            {
                log.Info("ResponseObject ist null.");
            }

            log.Debug("Kundenbeleg:  " + ReceiptCustomer.ToString());
            log.Debug("Händlerbeleg:  " + ReceiptMerchant.ToString());
        }

        private static readonly ILog log = LogManager.GetLogger("ZVTPreAuthorizationReversal");
    }

    /// <summary>
    /// Declared at namespace level rather than inside the command, so other classes in the assembly
    /// can construct it.
    /// </summary>
    internal class ZVTPreAuthorizationReversalDataBlock : BaseDatablock {
        private string _betrag;
        private ZVTEnums.ZVTEcTerminal _ecTerminal;
        private long _receiptNo;
        private ZVTEnums.ZVTPaymentType _paymentType;
        public ZVTPreAuthorizationReversalDataBlock(string betrag, long receiptNo, ZVTEnums.ZVTPaymentType paymentType, string password, ZVTEnums.ZVTEcTerminal ecTerminal) {
            _betrag = betrag;
            _receiptNo = receiptNo;
            _paymentType = paymentType;
            Password = password;
            _ecTerminal = ecTerminal;
        }

        public override List<byte> GetDataBlock() {
            var dataBlock = new List<byte>();
            dataBlock.Add(0x87); //Receipt No tag
            // PadLeft only widens and never shortens. So 42 reaches stringToBCD as 0042, and a
            // five-digit number keeps all five digits.
            dataBlock.AddRange(ZVTHelper.stringToBCD(_receiptNo.ToString().PadLeft(4, '0')));

            dataBlock.Add(0x04); //amount tag
            // The receipt number always comes before the amount in the block.
            dataBlock.AddRange(ZVTHelper.ConvertStringAmountToByteArray(_betrag));
            return dataBlock;
        }

        /// <summary>
        /// Builds the receipt field by reading the decimal digits as hex, which packs two digits
        /// into each byte: 123 gives 87 01 23 04, and 42 gives 87 00 42 04. A trailing 0x04 is
        /// always added. For zero, negative numbers or 20000 and above, no branch matches and that
        /// byte alone is returned.
        /// </summary>
        private List<byte> GetByteByReceiptNo(int receiptNo) {
            var byteArray = new List<byte>();
            var chr = receiptNo.ToString().ToCharArray();
            //two digits
            if (receiptNo > 0 && receiptNo < 100) {
                byteArray.Add(0x87);
                byteArray.Add(0x00);
                // One- or two-digit numbers get a zero high byte, so 7 gives 00 07.
                byteArray.Add((byte)Convert.ToInt32(receiptNo.ToString(), 16));
            }
            //three digits
            else if (receiptNo > 99 && receiptNo < 1000) {
                byteArray.Add(0x87);
                byteArray.Add((byte)Convert.ToInt32(chr[0].ToString(), 16));
                // Three digits put the first digit alone in the high byte, so 305 gives 03 05.
                byteArray.Add((byte)Convert.ToInt32(chr[1].ToString() + chr[2].ToString(), 16));
            }
            //four digits
            else if (receiptNo > 999 && receiptNo < 10000) {
                byteArray.Add(0x87);
                byteArray.Add((byte)Convert.ToInt32(chr[0].ToString() + chr[1].ToString(), 16));
                byteArray.Add((byte)Convert.ToInt32(chr[2].ToString() + chr[3].ToString(), 16));
            }
            //five digits
            else if (receiptNo > 9999 && receiptNo < 20000) {
                byteArray.Add(0x87);
                byteArray.Add((byte)Convert.ToInt32(chr[0].ToString() + chr[1].ToString(), 16));
                byteArray.Add((byte)Convert.ToInt32(chr[2].ToString() + chr[3].ToString(), 16));
            }
            byteArray.Add(0x04);
            return byteArray;
        }

        public override List<byte> GetTLVContainer() {
            // Throws NotImplementedException; no TLV container is built for this command.
            throw new NotImplementedException();
        }
    }
}
