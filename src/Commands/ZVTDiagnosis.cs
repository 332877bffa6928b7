/*
 * Sends a diagnosis request to the payment terminal, with an action chosen by a ZVTDiagnosisType
 * value. The nested DiagnosisDatablock's data block is just its fixed TLV container, which carries
 * the action as its last byte. GetAPDUBlock puts class, instruction and length bytes in front of
 * it and runs EditLength, and Handle connects, sends, passes reading to ZVTHelper.HandleResponse
 * and logs ReceiptMerchant.
 */
using System;
using System.Collections.Generic;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Interfaces;
using ZVT.Utility;
using ZVT.ZVTEnums;
using log4net;
using System.Net.Sockets;
using System.Text;
using ZVT.Extensions;
using System.Linq;

namespace ZVT.Commands
{
    public class ZVTDiagnosis : RequestCommand, IPrintMethod
    {
        #region private Props
        /// <summary>
        /// Entries from this class appear under the logger name "ZVTEndOfDay".
        /// </summary>
        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTEndOfDay");

        #endregion

        #region Data Blocks
        /// <summary>
        /// Set once by the constructor; its bytes depend only on the chosen action.
        /// </summary>
        private DiagnosisDatablock _printDiagnosisDatablock { get; set; }
        #endregion

        #region Byte Arrays
        private readonly ZVTClasses _diagnosisClass = ZVTClasses.Registration;
        private readonly ZVTInstr _diagnosisInstr = ZVTInstr.Diagnosis;
        #endregion

        #region Properties
        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();

        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="action">Print OR Abort Print</param>
        public ZVTDiagnosis(ZVTDiagnosisType action)
        {
            // The class and instruction are set before the data block so that the control field is
            // ready when GetAPDUBlock runs.
            ControlField.CLASS = _diagnosisClass;
            ControlField.INSTR = _diagnosisInstr;
            _printDiagnosisDatablock = new DiagnosisDatablock(action);
        }

        public override List<byte> GetAPDUBlock()
        {
            List<byte> apdu = new List<byte>();

            apdu.Add((byte)ControlField.CLASS);
            apdu.Add((byte)ControlField.INSTR);
            apdu.Add(this.Length);
            apdu.AddRange(_printDiagnosisDatablock.GetDataBlock());

            EditLength(ref apdu);

            return apdu;

        }


        /// <summary>
        /// A SocketException is logged with a setup hint and thrown again; only the merchant
        /// receipt is logged afterwards.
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

            log.Debug(ReceiptMerchant.ToString());

        }

        #region Data Blocks
        /// <summary>
        /// Registration diagnosis packet data block
        /// </summary>
        internal class DiagnosisDatablock : BaseDatablock
        {
            /// <summary>
            /// The action of this command's diagnosis.
            /// </summary>
            byte actionByte = 0x01;


            public DiagnosisDatablock(ZVTDiagnosisType pActionByte)
            {
                // The enum's underlying value is sent as a single byte and replaces the default
                // 0x01.
                actionByte = (byte)pActionByte;
            }

            /// <summary>
            /// The data block is just the TLV container, so both methods return the same five
            /// bytes.
            /// </summary>
            public override List<byte> GetDataBlock()
            {
                List<byte> datablock = new List<byte>();
                datablock.AddRange(GetTLVContainer());
                return datablock;
            }

            /// <summary>
            /// Five fixed-layout bytes; the 03 equals the count of bytes after it and the 01 equals
            /// the single action byte after it, so both must change if the content does.
            /// </summary>
            public override List<byte> GetTLVContainer()
            {
                List<byte> datablock = new List<byte>();
                datablock.Add(0x06);
                datablock.Add(0x03);
                datablock.Add(0x1B);
                datablock.Add(0x01);
                datablock.Add(actionByte);
                return datablock;
            }
        }
        #endregion
    }
}
