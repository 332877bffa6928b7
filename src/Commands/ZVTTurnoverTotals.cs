/*
 * Requests the terminal's turnover totals and logs the merchant receipt. The constructor sets the
 * class and instruction and wraps the password and a terminal type in a nested data block.
 * GetAPDUBlock frames the data with the class, the instruction and a length byte fixed by
 * EditLength. Handle connects the socket, sends the frame and hands the replies to
 * ZVTHelper.HandleResponse together with this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.ComponentModel;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;
using log4net;
using ZVT.Utility;
using ZVT.ZVTEnums;

namespace ZVT.Commands
{
    /// <summary>
    /// Reads turnover totals using the TurnoverTotals instruction; only the password is sent as data.
    /// </summary>
    public class ZVTTurnoverTotals : RequestCommand, IPrintMethod, INotifyPropertyChanged
    {

        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();

        private readonly ZVTClasses _turnoverTotalsClass = ZVTClasses.Registration;
        private readonly ZVTInstr _turnoverTotalsInstr = ZVTInstr.TurnoverTotals;

        /// <summary>
        /// Created once in the constructor and turned into bytes again on each GetAPDUBlock call.
        /// </summary>
        private TurnoverTotalsDataBlock _turnoverTotalsDataBlock { get; set; }

        public ZVTTurnoverTotals(string password, ZVTEcTerminal ecTyp)
        {
            this.ControlField.CLASS = this._turnoverTotalsClass;
            this.ControlField.INSTR = this._turnoverTotalsInstr;
            this._turnoverTotalsDataBlock = new TurnoverTotalsDataBlock(password, ecTyp);
        }

        public override List<byte> GetAPDUBlock()
        {
            // With a three-byte password block, for example, the list ends up with six entries and
            // EditLength sets the length byte to 3.
            List<byte> result = new List<byte>();

            // ControlField.CLASS (Byte 0)
            result.Add((byte)this.ControlField.CLASS);

            // ControlField.INSTR (Byte 1)
            result.Add((byte)this.ControlField.INSTR);

            // Length 
            result.Add(this.Length);

            // Daten
            result.AddRange(this._turnoverTotalsDataBlock.GetDataBlock());

            // Update LengthByte
            this.EditLength(ref result);

            return result;
        }

        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTTurnoverTotals");

        public override void Handle()
        {

            // The frame is built once for this log line and again for the send.
            log.Debug(ZVTHelper.MakeNice(this.GetAPDUBlock()));

            try
            {
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(this.GetAPDUBlock().ToArray());
                ZVTHelper.HandleResponse(this.CommandSocket, this);
            }
            catch (System.Net.Sockets.SocketException exc)
            {

                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde.\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde.\nFehlerdetails: " + exc.Message);
                // Rethrows after logging, so the merchant receipt is not logged when the socket
                // fails.
                throw exc;
            }
            // Only the merchant receipt is logged here.
            log.Debug(ReceiptMerchant.ToString());
        }

        internal class TurnoverTotalsDataBlock : BaseDatablock
        {
            ZVTEcTerminal _ecTyp {get; set;}

            public TurnoverTotalsDataBlock(string password, ZVTEcTerminal terminalType)
            {
                this.Password = password;
                _ecTyp = terminalType;
            }

            public override List<byte> GetDataBlock()
            {
                List<byte> result = new List<byte>();

                result.AddRange(ZVTHelper.processPassword(this.Password));

                return result;
            }

            public override List<byte> GetTLVContainer()
            {
                // Not reached by GetDataBlock, so the request has no TLV part.
                throw new NotSupportedException();
            }
        }


    }


}
