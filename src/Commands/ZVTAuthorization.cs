/*
 * Builds an authorization request for a payment terminal, sends it over the command socket and
 * gathers the terminal's replies into a response object and two receipt texts. The constructor
 * sets the control field class and instruction and wraps the amount, terminal type and payment
 * type in a BookDataBlock. GetAPDUBlock puts the class byte, the instruction byte and a length
 * byte in front of that block, then lets EditLength work on the result. Handle connects to the
 * endpoint held by SocketFactory, sends the block and passes the socket and this command to
 * ZVTHelper.HandleResponse. GetResponse is a receive loop that acknowledges terminal messages,
 * fills ResponseObject and splits receipt lines between ReceiptCustomer and ReceiptMerchant.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Mime;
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
    /// <summary>
    /// Klasse für die normale Autorisierung.
    /// </summary>
    public class ZVTAuthorization : RequestCommand, INotifyPropertyChanged, IPrintMethod
    {
        #region private Props
        private static readonly object _lock = new object();
        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTAuthorization");
        #endregion

        #region Data Blocks
        /// <summary>
        /// Set once in the constructor; GetAPDUBlock encodes it again on every call, and Handle
        /// calls GetAPDUBlock twice.
        /// </summary>
        private BookDataBlock AuthDatablock { get; set; }
        #endregion

        #region Byte Arrays
        /// <summary>
        /// The constructor copies these two into ControlField, and their numeric values become the
        /// first two bytes of the APDU.
        /// </summary>
        private readonly ZVTClasses _authorizationClass = ZVTClasses.Registration;
        private readonly ZVTInstr _authorizationInstr = ZVTInstr.Authorization;
        #endregion

        #region Properties
        /// <summary>
        /// GetResponse only appends to these builders and reorders their text at the end, so text
        /// from an earlier run on the same instance stays in them.
        /// </summary>
        public StringBuilder ReceiptCustomer { get; set; } = new StringBuilder();

        public StringBuilder ReceiptMerchant { get; set; } = new StringBuilder();
        #endregion

        #region Constructor
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="betrag">Amount</param>
        /// <param name="TerminalType"> Type of ec terminal</param>
        /// <param name="PaymentType">type of payment</param>
        public ZVTAuthorization(string betrag, ZVTEcTerminal TerminalType, ZVTPaymentType PaymentType)
        {
            ControlField.CLASS = _authorizationClass;
            ControlField.INSTR = _authorizationInstr;
            // The request is built from BookDataBlock, not from the nested AuthorizationDatablock.
            AuthDatablock = new BookDataBlock(betrag, TerminalType, PaymentType);
        }
        #endregion

        /// <summary>
        /// Byte order is class, instruction, length, data, so the length byte is always at index 2.
        /// </summary>
        public override List<byte> GetAPDUBlock()
        {
            List<byte> apdu = new List<byte>();

            apdu.Add((byte)ControlField.CLASS);
            apdu.Add((byte)ControlField.INSTR);
            apdu.Add(this.Length);
            apdu.AddRange(AuthDatablock.GetDataBlock());

            // EditLength gets the finished list by reference, so it has to run after the data
            // block is appended.
            EditLength(ref apdu);

            return apdu;

        }

        /// <summary>
        /// Methode um Ziel bytes auszulesen.
        /// </summary>
        private void GetResponse()
        {
            // Only the end-of-transmission and abort cases clear this flag; every other message,
            // including an unknown one, leads to another read.
            bool receivingResponse = true;
            // Chooses which receipt a print line goes to.
            bool isCustomerReceipt = false;
            string kundenBeleg;
            string haendlerBeleg;
            string swap;
            

            while (receivingResponse)
            {
                // Each element holds one byte as two hex digits; elements 0 and 1 are the class
                // and instruction of the terminal's message.
                string[] retVal = ZVTHelper.GetECResponseString(CommandSocket);

                // A message with too few elements for the index a case reads throws
                // IndexOutOfRangeException; it is logged below and the loop reads the next
                // message.
                try
                {
                    Console.WriteLine("Ausgabe responseData: " + retVal[0] + retVal[1]);

                    // The key joins the first two elements, for example "06" and "0f" give "060f".
                    switch (retVal[0] + retVal[1])
                    {
                        case "04ff": // intermediate status information
                            this.StateInformation = ZVTHelper.GetStateInformation(retVal);
                            log.Debug(this.StateInformation);
                            // Every handled message is answered with ZVTSetup.success (80 00 00)
                            // so the terminal carries on.
                            CommandSocket.Send(ZVTSetup.success);
                            break;

                        case "040f": // completion

                            // The fifth element is the status byte; "00" counts as success.
                            ResponseObject.TransactionState = retVal[4].Equals("00");
                            ResponseObject.TransactionCode = retVal[4];
                            string responseString = string.Empty;

                            // Joins every element back into one hex string, which is the input
                            // ConvertStringToZVTObject takes.
                            for (int cnt = 0; cnt < retVal.Length; cnt++)
                            {
                                responseString += retVal[cnt];
                            }

                            // Replaces ResponseObject with the object parsed from the whole
                            // message.
                            ResponseObject = ZVTHelper.ConvertStringToZVTObject(responseString);
                            CommandSocket.Send(ZVTSetup.success);
                            break;

                        case "060f": // end of transmission

                            Console.WriteLine("GEHT!");

                            receivingResponse = false;
                            // Here the status byte is the third element; "00" means success and
                            // decides whether Info or Error is logged.
                            ResponseObject.TransactionState = retVal[2].Equals("00");
                            ResponseObject.TransactionCode = retVal[2];
                            if (ResponseObject.TransactionState == true)
                                log.Info(this.GetType().Name + " Funktion erfolgreich");
                            else
                                log.Error(this.GetType().Name + " Funktion fehlgeschlagen, Fehlercode: " + ResponseObject.TransactionCode);

                            // The acknowledgement is still sent although the loop ends after this
                            // message.
                            CommandSocket.Send(ZVTSetup.success);

                            break;

                        case "061e": // abort
                            //abort by pt 
                            CommandSocket.Send(ZVTSetup.success);
                            receivingResponse = false;
                            ResponseObject.TransactionState = false;
                            ResponseObject.TransactionCode = retVal[3];
                            // The code is upper-cased before lookup, so "ff" and "FF" find the
                            // same message.
                            this.StateInformation = ZVTErrorHelper.getError(retVal[3].ToUpper());
                            log.Error("Zahlung fehlerhaft!\nMeldung vom Hostsystem: " + ZVTErrorHelper.getError(retVal[3].ToUpper()));
                            //Fehlercode 0xFF könnte es sich um Fehlerzustand Z2 handeln, der zum Deaktivieren des Terminals führt und ggf. die nächste Transaktion verweigert.
                            if (retVal[3].ToUpper().Equals("FF"))
                                CommandSocket.Send(ZVTSetup.abort);

                            break;

                        // Print line: the fourth element is an attribute byte and the text, as
                        // hex, starts at the fifth.
                        case "06d1": // receipt printing

                            // The line break goes to the receipt chosen by the flag before this
                            // line's attribute is checked; so for the first "81" line the break
                            // lands in ReceiptMerchant and its text in ReceiptCustomer.
                            if (isCustomerReceipt == true)
                            {
                                ReceiptCustomer.Append("\n");
                            }
                            else
                            {
                                ReceiptMerchant.Append("\n");
                            }

                            CommandSocket.Send(ZVTSetup.success);
                            string receiptPayLoad = string.Empty;

                            // If the message has fewer than four elements, reading the attribute
                            // throws; the exception is swallowed, the flag stays as it was and the
                            // payload gathered so far is still appended.
                            try
                            {
                                for (int i = 4; i < retVal.Length; i++)
                                    receiptPayLoad += retVal[i];   

                                // Once a block with type 81 is seen the flag stays set, so every
                                // later block goes to ReceiptCustomer.
                                if (retVal[3].Equals("81"))
                                    isCustomerReceipt = true;
                            }
                            catch (Exception ex)
                            {

                            }

                            // hexToAscii turns the joined hex payload into text for the chosen
                            // receipt.
                            if (isCustomerReceipt)
                                ReceiptCustomer.Append(ZVTHelper.hexToAscii(receiptPayLoad));
                            else
                                ReceiptMerchant.Append(ZVTHelper.hexToAscii(receiptPayLoad));

                            break;

                        case "06d3": // TLV container with extended length fields

                            // TLV print block: the acknowledgement goes first, then the payload
                            // from the fifth element on is parsed.
                            CommandSocket.Send(ZVTSetup.success);
                            string blockPayload = "";

                            for (int i = 4; i < retVal.Length; i++)
                                blockPayload += retVal[i];

                                log.Debug(blockPayload);

                                // Merchant and administration receipts both go to ReceiptMerchant
                                // and customer receipts to ReceiptCustomer, each with two leading
                                // line breaks; any other receipt type is dropped.
                                switch (ZVTHelper.Process06d3Blockprinting(blockPayload).receiptType)
                                {
                                    case ZVTReceiptType.MerchantReceipt:
                                        ReceiptMerchant.Append("\n\n" + ZVTHelper.Process06d3Blockprinting(blockPayload).receiptValue);
                                        break;
                                    case ZVTReceiptType.CustomerReceipt:
                                        ReceiptCustomer.Append("\n\n" + ZVTHelper.Process06d3Blockprinting(blockPayload).receiptValue);
                                        break;
                                    case ZVTReceiptType.AdministrationReceipt:
                                        ReceiptMerchant.Append("\n\n" + ZVTHelper.Process06d3Blockprinting(blockPayload).receiptValue);
                                        break;
                                }
                            break;
                        // Unknown messages get no acknowledgement and do not end the loop.
                        default:
                            break;
                    }
                }
                catch (IndexOutOfRangeException ex)
                {
                    //Never Delete this, beacause sometimes !!!RESPONSE.LENGTH can be higher than the content
                    log.Error("ArrayPointerException an Stelle\n" + ex.Message + ex.Source);
                }
            }
            // After the loop the socket is shut down in both directions, so no more bytes can be
            // sent or received on it.
            CommandSocket.Shutdown(SocketShutdown.Both);

            kundenBeleg = ReceiptCustomer.ToString();
            haendlerBeleg = ReceiptMerchant.ToString();
            swap = string.Empty;

            // If the merchant text holds any customer marker from ZVTSetup.KundenVorlage, the two
            // texts are swapped; for example merchant text with "KUNDEN" becomes the customer
            // receipt. The first match stops the search, so a swap happens at most once.
            for (int i = 0; i < ZVTSetup.KundenVorlage.Length; i++)
            {
                if (haendlerBeleg.Contains(ZVTSetup.KundenVorlage[i]))
                {
                    swap = haendlerBeleg;
                    haendlerBeleg = kundenBeleg;
                    kundenBeleg = swap;
                    break;
                }
            }

            // Clear and Append keep the same StringBuilder instances, so references taken from the
            // properties still see the result.
            ReceiptMerchant.Clear().Append(haendlerBeleg);
            ReceiptCustomer.Clear().Append(kundenBeleg);
        }

        /// <summary>
        /// Logs the APDU, connects, sends it and leaves all reading to ZVTHelper.HandleResponse;
        /// afterwards it logs ResponseObject and both receipts.
        /// </summary>
        public override void Handle()
        {
            log.Debug(ZVTHelper.MakeNice(GetAPDUBlock()));

            try
            {
                // The endpoint is assigned in ZVTSetup.SetupZVT, so that has to run before Handle.
                CommandSocket.Connect(SocketFactory._remoteEP);
                CommandSocket.Send(GetAPDUBlock().ToArray());

                ZVTHelper.HandleResponse(CommandSocket, this);

            }
            catch (SocketException se)
            {
                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde.\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde.\nFehlerdetails: " + se.Message);
                // A SocketException is logged with a hint about address, port and ZVT activation,
                // then thrown again; other exceptions pass through unlogged.
                throw se;
            }
            // ResponseObject may be null here, so it is checked before GetLogText is called.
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
            /// <summary>
            /// Amount, terminal type and payment type as passed in; only the amount is read when
            /// the block is built.
            /// </summary>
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
            /// As in the test class, only the 0x04 amount field is encoded; the command sends
            /// BookDataBlock, which adds the payment type.
            /// </summary>
            public override List<byte> GetDataBlock()
            {
                List<byte> datablock = new List<byte>();

                // amount
                datablock.Add(0x04);
                // The amount bytes follow the 0x04 tag directly.
                datablock.AddRange(ZVTHelper.ConvertStringAmountToByteArray(_amount));

                // payment type
                if (_paymentType != ZVTPaymentType.Undefiniert)
                {
                }

                return datablock;
            }

            /// <summary>
            /// Always returns one zero byte.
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
