/*
 * Asks the terminal to print a receipt again and logs both receipts afterwards. The action number
 * picks which receipt. The constructor stores it and hands it to the nested data block, which
 * turns it into the last byte of the TLV container. Handle refuses actions outside 0 to 4 before
 * any network use. It then connects, sends the frame and passes the socket and this object to
 * ZVTHelper.HandleResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using log4net;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;
using ZVT.Utility;

namespace ZVT.Commands
{
    public class ZVTRepeatReceipt : RequestCommand, IPrintMethod
    {

        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();

        private readonly ZVTClasses _repeatReceiptClass = ZVTClasses.Registration;
        private readonly ZVTInstr _repeatReceiptInstr = ZVTInstr.RepeatReceipt;

        private repeatReceiptDataBlock _repeatReceiptDataBlock { get; set; }

        private bool switchReceipt = false;

        /// <summary>
        /// Defaults to 1 when the password-only constructor is used.
        /// </summary>
        private int action = 1;

        public ZVTRepeatReceipt(string password)
        {
            this.ControlField.CLASS = _repeatReceiptClass;
            this.ControlField.INSTR = _repeatReceiptInstr;

            this._repeatReceiptDataBlock = new repeatReceiptDataBlock(password, this.action);
        }

        public ZVTRepeatReceipt(string password, int action)
        {
            this.ControlField.CLASS = _repeatReceiptClass;
            this.ControlField.INSTR = _repeatReceiptInstr;

            this.action = action;
            this._repeatReceiptDataBlock = new repeatReceiptDataBlock(password, action);
        }

        public override List<byte> GetAPDUBlock()
        {
            List<byte> result = new List<byte>();

            // ControlField.CLASS (Byte 0)
            result.Add((byte)this.ControlField.CLASS);

            // ControlField.INSTR (Byte 1)
            result.Add((byte)this.ControlField.INSTR);

            // Length 
            result.Add(this.Length);

            // Daten
            result.AddRange(this._repeatReceiptDataBlock.GetDataBlock());

            // Update LengthByte
            this.EditLength(ref result);

            return result;
        }

        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTRepeatReceipt");

        public override void Handle()
        {
            // The guard lets 0 through: action 0 is sent, and the TLV switch maps it to 0x01 like
            // action 1. Values such as 5 or -1 return silently without connecting.
            if (action < 0 || action > 4) return;


            // The frame is built twice, once for this log line and once for sending; each call
            // builds a new list.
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
                // Rethrown after logging, so the receipt log lines below are skipped on socket
                // errors.
                throw exc;
            }

            log.Debug("Kundenbeleg:  " + ReceiptCustomer.ToString());
            log.Debug("Händlerbeleg:  " + ReceiptMerchant.ToString());

        }

        /// <summary>
        /// Data block: password bytes, three fixed bytes, then the TLV container built from the
        /// action.
        /// </summary>
        internal class repeatReceiptDataBlock : BaseDatablock
        {

            int _action;

            public repeatReceiptDataBlock(string password, int action)
            {
                this.Password = password;
                this._action = action;
            }

            // Datenblock bearbeiten

            public override List<byte> GetDataBlock()
            {
                List<byte> result = new List<byte>();

                result.AddRange(ZVTHelper.processPassword(Password));
                // These three bytes sit between the password and the TLV container and do not
                // depend on the action.
                result.Add(0x03);
                result.Add(0x01);
                result.Add(0x06);
                result.AddRange(GetTLVContainer());
                return result;
            }

            public override List<byte> GetTLVContainer()
            {
                // Four fixed bytes followed by one selector byte, five bytes in all.
                List<byte> result = new List<byte>();

                //param data which receipts to print
                result.Add(0x04);
                result.Add(0x1F);
                result.Add(0x01);
                result.Add(0x01);

              
                // Each listed action maps to the byte of the same value; anything else, 0
                // included, falls back to 0x01.
                switch (this._action)
                {
                    //  folgende Werte können hier angegeben werden

                    //01 - Last Receipt
                    //02 - Random Receipt
                    //03 - Last Logging No.
                    //04 - Receipt No. given by the host


                    case 1: result.Add(0x01); break;
                    case 2: result.Add(0x02); break;
                    case 3: result.Add(0x03); break;
                    case 4: result.Add(0x04); break;
                    default: result.Add(0x01); break;

                }

                return result;
            }
        }
    }


}
