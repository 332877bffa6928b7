/*
 * Sends a print-system-configuration request to the terminal and logs the merchant receipt
 * afterwards. The constructor sets the class and instruction and wraps the password in a nested
 * data block. GetAPDUBlock lays out the class, the instruction, a length byte and the password
 * bytes. Handle logs that frame, connects, sends a fresh build of it and passes the socket and
 * this object to ZVTHelper.HandleResponse.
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
    public class ZVTPrintSystemConfig : RequestCommand, IPrintMethod
    {

        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();

        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();

        private static readonly object _lock = new object();

        private readonly ZVTClasses _printSystemConfigClass = ZVTClasses.DisplayImage;
        private readonly ZVTInstr _printSystemConfigInstr = ZVTInstr.PrintSystemConfig;

        private PrintSystemConfigDataBlock _PrintSystemConfigDataBlock { get; set; }

        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTEndOfDay");

        public ZVTPrintSystemConfig(string password)
        {
            this.ControlField.CLASS = _printSystemConfigClass;
            this.ControlField.INSTR = _printSystemConfigInstr;
            this._PrintSystemConfigDataBlock = new PrintSystemConfigDataBlock(password);
        }

        public override List<byte> GetAPDUBlock()
        {
            // The length byte starts as the Length property (0 unless set) and is overwritten by
            // EditLength after the data is appended, so it ends up equal to the data byte count.
            List<byte> result = new List<byte>();

            // ControlField.CLASS (Byte 0)
            result.Add(((byte)this.ControlField.CLASS));

            // ControlField.INSTR (Byte 1)
            result.Add((byte)this.ControlField.INSTR);

            // Length 
            result.Add(this.Length);

            // Daten
            result.AddRange(this._PrintSystemConfigDataBlock.GetDataBlock());

            // Update LengthByte
            this.EditLength(ref result);

            return result;
        }

        public override void Handle()
        {

            log.Debug(ZVTHelper.MakeNice(this.GetAPDUBlock()));

            try
            {
                // Connects the socket created in the constructor to the endpoint held in
                // SocketFactory.
                this.CommandSocket.Connect(SocketFactory._remoteEP);
                this.CommandSocket.Send(this.GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(this.CommandSocket, this);
            }
            catch (System.Net.Sockets.SocketException exc)
            {

                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde.\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde.\nFehlerdetails: " + exc.Message);
                // Socket errors are logged with a setup hint and rethrown; any other exception
                // passes through without this log entry.
                throw exc;
            }

            log.Debug(ReceiptMerchant.ToString());
        }

        internal class PrintSystemConfigDataBlock : BaseDatablock
        {
            public PrintSystemConfigDataBlock(string password)
            {
                this.Password = password;
            }

            public override List<byte> GetDataBlock()
            {
                List<byte> result = new List<byte>();

                result.AddRange(ZVTHelper.processPassword(this.Password));

                return result;
            }

            public override List<byte> GetTLVContainer()
            {
                // GetDataBlock never calls this, so the request carries no TLV container.
                throw new NotSupportedException();
            }
        }
    }
}
