/*
 * Builds a book-total request for a payment terminal and sends it over the command socket. The
 * command holds a ZVTBookTotalDataBlock built from amount, receipt number, payment type, password
 * and terminal type; GetAPDUBlock puts the class, instruction and length bytes in front of its
 * bytes and runs EditLength. Handle connects to the endpoint set in ZVTSetup, sends the APDU, lets
 * ZVTHelper.HandleResponse read the replies and then logs the response object and both receipts.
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
using ZVT.ZVTEnums;

namespace ZVT.Commands
{
    public class ZVTBookTotal : RequestCommand, INotifyPropertyChanged, IPrintMethod
    {
        #region private Props
        private static readonly object _lock = new object();
        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTBookTotal");

        #endregion

        #region Data Blocks
        /// <summary>
        /// Created once by the constructor and re-encoded on each GetAPDUBlock call.
        /// </summary>
        private ZVTBookTotalDataBlock bookTotal { get; set; }
        #endregion

        #region Byte Arrays
        /// <summary>
        /// Their numeric values become the first two bytes of the APDU.
        /// </summary>
        private readonly ZVTClasses _bookTotalClass = ZVTClasses.Registration;
        private readonly ZVTInstr _bookTotalInstr = ZVTInstr.BookTotal;
        #endregion

        #region Properties
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();

        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();
        #endregion


    
        public ZVTBookTotal(string betrag, int receiptNo, ZVTPaymentType paymentType, string password, ZVTEcTerminal ecTerminal)
        {
            ControlField.CLASS = _bookTotalClass;
            ControlField.INSTR = _bookTotalInstr;
            bookTotal = new ZVTBookTotalDataBlock(betrag, receiptNo, paymentType, password, ecTerminal);
        }

        /// <summary>
        /// The length byte sits at index 2; EditLength runs after the data block is appended.
        /// </summary>
        public override List<byte> GetAPDUBlock()
        {
            List<byte> apdu = new List<byte>();

            apdu.Add((byte)ControlField.CLASS);
            apdu.Add((byte)ControlField.INSTR);
            apdu.Add(this.Length);
            apdu.AddRange(bookTotal.GetDataBlock());

            EditLength(ref apdu);

            return apdu;

        }

        /// <summary>
        /// A SocketException is logged with a setup hint and rethrown; after a normal run the
        /// response and receipts are logged.
        /// </summary>
        public override void Handle()
        {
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
                throw se;
            }

            if (ResponseObject != null)
                log.Info(ResponseObject.GetLogText());
            else
                log.Info("ResponseObject ist null.");

            log.Debug("Kundenbeleg:  " + ReceiptCustomer.ToString());
            log.Debug("Händlerbeleg:  " + ReceiptMerchant.ToString());

        }
    }

    #region Data Blocks
    /// <summary>
    /// Registration bookTotal packet data block
    /// </summary>
    internal class ZVTBookTotalDataBlock : BaseDatablock
    {
        private string _betrag;
        private int _receiptNo;
        private ZVTPaymentType _paymentType;
        private ZVTEcTerminal _ecTerminal;


        /// <summary>
        /// Password has no field in this class, so it is a member inherited from BaseDatablock.
        /// </summary>
        public ZVTBookTotalDataBlock(string betrag, int receiptNo, ZVTPaymentType paymentType
            , string password, ZVTEcTerminal ecTerminal)
        {
            _betrag = betrag;
            _receiptNo = receiptNo;
            _paymentType = paymentType;
            Password = password;
            _ecTerminal = ecTerminal;

        }


        /// <summary>
        /// Field order is password, 0x87 with the receipt number, 0x04 with the amount, then the
        /// currency bytes from ZVTHelper.CC.
        /// </summary>
        public override List<byte> GetDataBlock()
        {
            List<byte> datablock = new List<byte>();
            datablock.AddRange(ZVTHelper.processPassword(Password));

            datablock.Add(0x87);//DE87  Header receiptNO
            // The receipt number is padded to four digits, for example 42 becomes "0042"; PadLeft
            // never cuts, so 12345 stays five digits, and -5 becomes "00-5" before stringToBCD
            // sees it.
            datablock.AddRange(ZVTHelper.stringToBCD((_receiptNo + "").PadLeft(4, '0')));

            datablock.Add(0x04);  // Header BETRAG DE04
            datablock.AddRange(ZVTHelper.ConvertStringAmountToByteArray(_betrag));

            datablock.AddRange(ZVTHelper.CC); // header currency indicator

            return datablock;
        }

        /// <summary>
        /// This block has no TLV form; any caller asking for one gets NotSupportedException.
        /// </summary>
        public override List<byte> GetTLVContainer()
        {
            throw new NotSupportedException();
        }
    }
    #endregion

}
