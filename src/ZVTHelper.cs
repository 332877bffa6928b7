/*
 * Talks to a payment terminal over a connected socket and turns its binary replies into text and
 * objects. HandleResponse loops on GetECResponseString, which renders each read as two-digit
 * lowercase hex tokens. It picks a branch by the first two tokens, acknowledges most packets with
 * ZVTSetup.success, and fills the command's state text, ZVTObject result and receipt builders.
 * Tagged result data goes through ConvertStringToZVTObject, status and print data through the TLV
 * readers, and hexToAscii decodes text. Static fields hold state shared by all calls: the receive
 * buffer, the block-print store, and the index GetTerminalID leaves for
 * GetCurrencyCodeFromTerminal, so those two must run in that order. Amounts and passwords are
 * encoded to BCD bytes.
 */
namespace ZVT
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net.Sockets;
    using System.Text;
    using ZVT.Interfaces;
    using ZVT;
    using ZVT.Commands;
    using ZVT.Commands.APDU;
    using ZVT.Extensions;
    using ZVT.Models;
    using ZVT.ZVTEnums;

    namespace Utility
    {
        /// <summary>
        /// Every member is static, so all callers share one receive buffer, one block-print store
        /// and one stored index, including calls for different terminals or from different threads.
        /// </summary>
        public class ZVTHelper
        {
            /// <summary>
            /// Der CC-Code für Deutschland (ISO-Code)
            /// </summary>
            public static readonly byte[] CC = new byte[] { 0x49, 0x09, 0x78 };
            private static Socket _commandSocket = null;
            /// <summary>
            /// Single receive buffer for GetECResponseString; each Receive writes at most this many
            /// bytes, and the received part is copied out before that call returns.
            /// </summary>
            private static byte[] buffer = new byte[8096];
            /// <summary>
            /// Logger named ZVTHelper; packet tokens, status texts and errors are written here at
            /// debug, info and error level.
            /// </summary>
            private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZVTHelper");
            // Stelle der Währung im zurückgegebenen Array
            private static int stelle = 0;

            // Speicherplatz für Blockdrucke (06d3)
            private static StringBuilder blockdruck = new StringBuilder();


            /// <summary>
            /// Generiert aus einer Liste von Bytes einen neuen String des Array-Inhalts im Hex-Decimal-Format
            /// </summary>
            /// <param name="lists"></param>
            /// <returns></returns>
            public static List<string> MakeNice(List<byte> lists)
            {
                // The result holds one two-character entry per input byte, in the same order; an
                // empty list gives an empty list.
                List<string> bytestr = new List<string>();
                foreach (byte b in lists)
                {
                    // Convert.ToString with base 16 gives lowercase digits and no leading zero, so
                    // 0x0a comes out as "a"; the next line pads it to "0a", while 0xff stays "ff".
                    String hexOutput = Convert.ToString(b, 16);
                    if (hexOutput.Length < 2) hexOutput = "0" + hexOutput;
                    bytestr.Add(hexOutput);
                }
                return bytestr;
            }

            /// <summary>
            /// Gibt die TerminalID (BCD) aus der Rückantwort des Terminals zurück
            /// </summary>
            /// <param name="returnFromTerminal"></param>
            /// <returns>8-stellige BCD-dezimale TerminalID als String</returns>
            public static string GetTerminalID(string[] returnFromTerminal)
            {
                string terminalid;
                try
                {
                    // Tokens are two characters each, so Contains("29") matches only a token equal
                    // to 29. The first such token, wherever it sits, is taken as the terminal-id
                    // tag, and its index stays in the static stelle for
                    // GetCurrencyCodeFromTerminal.
                    stelle = Array.FindIndex(returnFromTerminal, x => x.Contains("29"));
                    if (stelle < 0)
                    {
                        stelle = 0;
                        return String.Empty;
                    }
                    // The four tokens after the tag are the four BCD bytes of the id, joined
                    // without spaces: tokens 29 12 34 56 78 give "12345678".
                    terminalid = returnFromTerminal[stelle + 1] +
                                        returnFromTerminal[stelle + 2] +
                                        returnFromTerminal[stelle + 3] +
                                        returnFromTerminal[stelle + 4];
                }
                catch (Exception)
                {
                    // Without a "29" the id is empty and the currency lower bound is 0. An
                    // exception here, such as too few tokens after the tag, yields an empty
                    // string too.
                    terminalid = String.Empty;
                }
                return terminalid;
            }

            /// <summary>
            /// Behandelt die Antworten des Terminals nach Erhalt einer Statemachine
            /// </summary>
            /// <param name="CommandSocket">Der conneted Commandsocket zum Terminal</param>
            public static void HandleResponse(Socket CommandSocket, RequestCommand command)
            {
                _commandSocket = CommandSocket;
                // receivingResponse stays true until a packet closes the exchange: 060f, 061e, an
                // 84 error, or 8000 for a command that is not a print command.
                Boolean receivingResponse = true;
                // Once a line with attribute 81 arrives, line prints go to the customer builder
                // instead of the merchant builder, and they stay there for the rest of this call.
                Boolean receiptCustomer = false;

                while (receivingResponse)
                {
                    // Terminal Antwortet auf die Anfrage (Command)

                    string[] responseData = GetECResponseString(CommandSocket);

                    // Each pass handles one Receive. A closed connection or socket error thrown by
                    // GetECResponseString is not caught here, so it leaves the method before the
                    // socket is shut down and before the receipts are split.
                    log.Debug("Länge ResponseData " + responseData.Length);
                    try
                    {
                        // A packet shorter than two tokens throws IndexOutOfRangeException here;
                        // the catch at the end of the loop logs it, and the loop reads again.
                        Console.WriteLine("ResponseData: " + responseData[0] + responseData[1]);
                        // The key is the first two bytes as tokens, for example "04" + "ff" =
                        // "04ff"; everything not listed falls to the default branch.
                        switch (responseData[0] + responseData[1])
                        {
                            case "04ff":
                                // Status packets are acknowledged and keep the loop going; each
                                // one replaces the earlier status text.
                                command.StateInformation = GetStateInformation(responseData);
                                log.Debug(command.StateInformation);
                                CommandSocket.Send(ZVTSetup.success);
                                break;

                            case "040f":
                                // 040f carries the result data. The branch depends on the
                                // command's runtime type, checked in this order.
                                if (command is ZVTRepeatReceipt)
                                {
                                    // Prüfung ob der Repeatcommand erfolgreich war
                                    CaseRepeatReceive(CommandSocket, responseData);
                                    CommandSocket.Send(ZVTSetup.success);
                                }
                                else if (command is ZVTEndOfDay)
                                {
                                    // End of day needs no parsing; the packet is only
                                    // acknowledged.
                                    CommandSocket.Send(ZVTSetup.success);
                                    log.Info("Kassenabschluss erfolgreich");
                                }
                                else if (command is ZVTAuthorizationTestFailed)
                                {
                                    // Besonderes Verhalten: Hier wird anstelle eines bestätigenden "06"
                                    // Paket aus group-id und length mit All-Nullen an das Terminal geschickt
                                    string data = string.Empty;
                                    // All tokens, including the 04 0f header and its length, are
                                    // joined into one hex string, because ConvertStringToZVTObject
                                    // expects the header and strips it in GetReturnCode.
                                    for (int j = 0; j < responseData.Length; j++)
                                    {
                                        data = data + responseData[j];
                                    }
                                    command.ResponseObject = ConvertStringToZVTObject(data);
                                    // The result is still parsed, but the terminal gets
                                    // ZVTSetup.forceAutoReversal instead of the usual
                                    // acknowledgement.
                                    CommandSocket.Send(ZVTSetup.forceAutoReversal);
                                    break;
                                }
                                else
                                {
                                    // Joined the same way as above; the parsed object replaces any
                                    // ResponseObject the command already had.
                                    string data = string.Empty;
                                    for (int j = 0; j < responseData.Length; j++)
                                    {
                                        data = data + responseData[j];
                                    }
                                    command.ResponseObject = ConvertStringToZVTObject(data);
                                    // The acknowledgement follows the parse, so if the parse
                                    // throws, no acknowledgement is sent for this packet.
                                    CommandSocket.Send(ZVTSetup.success);
                                }
                                break;

                            case "060f":
                                // 060f ends the exchange successfully. ResponseObject is used
                                // without a null check, so it has to exist by now, for example
                                // from an earlier 040f packet.
                                receivingResponse = false;
                                command.ResponseObject.TransactionState = true;
                                // The code starts as 00 and is replaced only when the byte after
                                // the length is tag 27: 06 0f 02 27 05 yields code 05. A packet
                                // that ends right after 27 throws on responseData[4], and the
                                // empty catch keeps 00.
                                command.ResponseObject.TransactionCode = "00";
                                try
                                {
                                    if (responseData.Length == 3)
                                    {
                                        command.ResponseObject.TransactionCode = "00";
                                    }
                                    else if (responseData.Length > 3)
                                    {
                                        if (responseData[3].Equals("27")) command.ResponseObject.TransactionCode = responseData[4];
                                    }
                                }
                                catch (Exception)
                                {
                                    // do nothing
                                }

                                CommandSocket.Send(ZVTSetup.success);
                                log.Info(command.GetType().Name + " Funktion erfolgreich");
                                break;

                            case "061e":
                                // 061e ends the exchange as failed. The fourth token is the error
                                // code; it is stored raw and also translated by
                                // ZVTErrorHelper.getError into the state text, so 06 1e 01 6c
                                // stores 6c.
                                receivingResponse = false;
                                command.ResponseObject.TransactionState = false;
                                command.ResponseObject.TransactionCode = responseData[3];
                                command.StateInformation = ZVTErrorHelper.getError(responseData[3]);
                                log.Error(command.GetType().Name +" mit FEHLER abgeschlossen!" + "\nBeschreibung: " + ZVTErrorHelper.getError(responseData[3]));
                                CommandSocket.Send(ZVTSetup.success);
                                break;

                            case "06d1":
                                // Line prints reach only commands that implement IPrintMethod;
                                // other commands still get the acknowledgement below.
                                IPrintMethod printCommand = command as ZVT.Interfaces.IPrintMethod;
                                if (printCommand != null)
                                {
                                    // The newline is added before the flag is updated, so the
                                    // newline in front of the first customer line still lands in
                                    // the merchant text.
                                    if (receiptCustomer) printCommand.ReceiptCustomer.Append("\n"); else printCommand.ReceiptMerchant.Append("\n");
                                    string stringD1 = String.Empty;
                                    try
                                    {
                                        // Token 2 is the length and token 3 the attribute, so the
                                        // text starts at token 4: 06 d1 03 81 41 42 appends "AB"
                                        // to the customer receipt. A packet with fewer than four
                                        // tokens throws at responseData[3], which is caught, and
                                        // the text stays empty.
                                        for (int i = 4; i < responseData.Length; i++)
                                        {
                                            stringD1 = stringD1 + responseData[i];
                                        }
                                        if (responseData[3].Equals("81"))
                                        {
                                            receiptCustomer = true;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // do nothing
                                    }
                                    if (receiptCustomer) printCommand.ReceiptCustomer.Append(hexToAscii(stringD1)); else printCommand.ReceiptMerchant.Append(hexToAscii(stringD1));
                                }
                                // Every 06d1 is acknowledged, whether or not the command prints.
                                CommandSocket.Send(ZVTSetup.success);
                                break;

                            case "06d3":
                                // Block prints (06d3) are only collected here, including their own
                                // "06d3" header tokens. The header, behind a "|" that no hex text
                                // holds, is later used as the split point between blocks.
                                blockdruck.Append("|");
                                for (int i = 0; i < responseData.Length; i++)
                                {
                                    blockdruck.Append(responseData[i]);
                                }
                                CommandSocket.Send(ZVTSetup.success);
                                break;

                            case "8000":
                                // For print commands 8000 does not end the loop, which keeps
                                // reading until 060f or 061e. No branch sends an acknowledgement
                                // for 8000.
                                if (command is IPrintMethod) break;
                                if (command is ZVTDisplayImage) ((ZVTDisplayImage)command).isSuccess = true;
                                log.Info(command.GetType().Name + " Funktion Erfolgreich");
                                receivingResponse = false;
                                break;
                            default:
                                // A packet starting with 84 is an error reply whose second token
                                // is the error code. It is logged and acknowledged through
                                // HandleZVTError, and it ends the loop.
                                if (responseData[0].Equals("84"))
                                // Fehlerantwort vom Terminal
                                {
                                    HandleZVTError(CommandSocket, ZVTErrorHelper.getError(responseData[1]));
                                    receivingResponse = false;
                                }
                                else
                                {
                                    // Any other packet is added to blockdruck without a |
                                    // separator, so its hex text continues the block collected
                                    // last and is later parsed as part of it. Before any 06d3 it
                                    // sits in front of the first separator and is dropped by
                                    // RemoveAt(0).
                                    for (int i = 0; i < responseData.Length; i++)
                                    {
                                        blockdruck.Append(responseData[i]);
                                    }
                                }
                                break;
                        }
                    }
                    catch (IndexOutOfRangeException ex)
                    {
                        // Only index errors are caught, and the loop continues with the next read.
                        // Where the throw comes before the Send, the packet is not acknowledged.
                        log.Error("ArrayPointerException an Stelle\n" + ex.Message + ex.Source);
                    }
                }
                // Receipt assembly runs only for print commands, and only after the loop has ended
                // without an escaping exception.
                var iPrintMethod = command as ZVT.Interfaces.IPrintMethod;
                if (iPrintMethod != null)
                {
                    // Only runs once the loop has ended. Splitting on "|06d3" cuts the collected
                    // hex text back into single print blocks. Process06d3Blockprinting is called
                    // with the header put back in front, because it reads its offsets from the
                    // start of the block.
                    if (blockdruck != null && blockdruck.Length > 0)
                    {
                        List<string> ReceiptBlocks = new List<string>();
                        ReceiptBlocks.AddRange(blockdruck.ToString().Split(new string[] { "|06d3" }, StringSplitOptions.None));
                        // erster Eintrag einer Liste ist immer ein leerer Eintrag, da split "|06d3" zwischen Beginn und |06d3 ist der 0-Eintrag ein ""
                        ReceiptBlocks.RemoveAt(0);
                        foreach (string s in ReceiptBlocks)
                        {
                            // The switch uses the receipt type found in the block's 1f07 tag; a
                            // block whose type matches none of the three cases adds nothing.
                            switch(Process06d3Blockprinting("06d3"+s).receiptType)
                            {
                                case ZVTReceiptType.MerchantReceipt:
                                case ZVTReceiptType.AdministrationReceipt:
                                    // Merchant and administration receipts both go to the merchant
                                    // builder, each block behind a blank line.
                                    iPrintMethod.ReceiptMerchant.Append("\n\n" + Process06d3Blockprinting("06d3" + s).receiptValue);
                                    break;
                                case ZVTReceiptType.CustomerReceipt:
                                    iPrintMethod.ReceiptCustomer.Append("\n\n" + Process06d3Blockprinting("06d3" + s).receiptValue);
                                    break;
                            }
                        }
                        ReceiptBlocks.Clear();
                        // blockdruck is emptied only on this path, so these blocks do not reach
                        // the next command's receipts.
                        blockdruck.Clear();
                    }
                }
                // Both directions are shut down after the last packet, so this socket cannot carry
                // another command afterwards.
                CommandSocket.Shutdown(SocketShutdown.Both);


                if (iPrintMethod != null)
                {
                    // Der Kundenbeleg wird normalerweise im Ergebnisstring hinter dem Händlerbeleg gesendet
                    // Es gibt aber einzelne Geräte, wie z.B. den SP30 bei denen die Reihenfolge anders herum ist
                    // mit dieser Prüfung lässt sich das dann korrigieren
                    string cBeleg = iPrintMethod.ReceiptCustomer.ToString();
                    string hBeleg = iPrintMethod.ReceiptMerchant.ToString();
                    string swap = String.Empty;
                    // The first KundenVorlage entry found in the merchant text swaps the two texts
                    // once.
                    for (int i = 0; i < ZVTSetup.KundenVorlage.Length; i++)
                    {
                        if (hBeleg.Contains(ZVTSetup.KundenVorlage[i]))
                        {
                            swap = hBeleg;
                            hBeleg = cBeleg;
                            cBeleg = swap;
                            break;
                        }
                    }
                    // Clear returns the builder, so each line empties it and writes the chosen
                    // text back, even when nothing was swapped.
                    iPrintMethod.ReceiptMerchant.Clear().Append(hBeleg);
                    iPrintMethod.ReceiptCustomer.Clear().Append(cBeleg);
                }
            }

            private static void CaseRepeatReceive(Socket CommandSocket, string[] responseData)
            {
                // A length token of ff moves tag 27 and its result code from tokens 3 and 4 to
                // tokens 5 and 6. Code 00 is logged as success and any other code as an error;
                // without 27 at that spot nothing is logged. For example, 04 0f ff 05 00 27 00 is
                // a success, and 04 0f 03 27 6c logs 6c.
                if ((!responseData[2].Equals("ff") && responseData[3].Equals("27") && responseData[4].Equals("00")) || (responseData[2].Equals("ff") && responseData[5].Equals("27") && responseData[6].Equals("00")))

                    log.Info("Vorgang war erfolgreich! Code 00 wurde vom Host empfangen.");
                else if ((!responseData[2].Equals("ff") && responseData[3].Equals("27") && !responseData[4].Equals("00")) || (responseData[2].Equals("ff") && responseData[5].Equals("27") && !responseData[6].Equals("00")))
                {
                    log.Error("Vorgang war nicht erfolgreich! Folgender Fehlercode wurde vom Host empfangen: " + (responseData[2].Equals("ff") ? responseData[6] : responseData[4]));
                }
            }

            /// <summary>
            /// Logs the text and still acknowledges the error packet with ZVTSetup.success; ending
            /// the exchange is left to the caller.
            /// </summary>
            public static void HandleZVTError(Socket CommandSocket, string ErrorName)
            {
                log.Error(ErrorName);
                CommandSocket.Send(ZVTSetup.success);
            }

            /// <summary>
            /// Liest die Währung aus der Rückantwort und übersetzt sie in ein String
            /// </summary>
            /// <param name="returnFromTerminal"></param>
            /// <returns>Den Währungscode als 3-stelliger String</returns>
            public static string GetCurrencyCodeFromTerminal(string[] returnFromTerminal)
            {
                string currencyCode;
                try
                {
                    // Umrechnung  Währung Conversion in String "0978" => "EUR"
                    currencyCode = String.Empty;
                    // Takes the first token equal to 49 and accepts it only if it is not before
                    // the index stored by GetTerminalID. A miss gives -1, which always fails the
                    // test because stelle is never negative, so the result stays empty.
                    int i = Array.FindIndex(returnFromTerminal, x => x.Contains("49"));
                    if (i >= stelle)
                        currencyCode = returnFromTerminal[i + 1] + returnFromTerminal[i + 2];
                    // The two tokens after the tag are joined, for example 12 and 34 into "1234".
                    // Only "0978" gets a label; any other code is returned as the plain digits.
                    if (currencyCode.Equals("0978"))
                        currencyCode = "0978 - EUR";
                }
                catch (Exception)
                {
                    currencyCode = String.Empty;
                }
                return currencyCode;
            }

            /// <summary>
            /// Liest HEX-Response des Sockets aus, decodiert den Response in ein Byte-Array und gibt
            /// einen String zurück
            /// </summary>
            /// <param name="pSocket">Ein connected ZVT-Socket</param>
            /// <returns>Ein String mit Leerzeichen getrennt je Byte 2-stellig im Hex-Format</returns>
            public static string[] GetECResponseString(Socket pSocket)
            {
                // Reads whatever has arrived, up to the buffer size, and copies exactly that many
                // bytes out of the shared buffer. Zero bytes means the terminal has closed the
                // connection, which ends the conversation with a SocketException, as a timeout does.
                int rc = pSocket.Receive(buffer);
                if (rc == 0) throw new SocketException((int)SocketError.ConnectionReset);
                Byte[] receivedPacket = new byte[rc];
                Array.Copy(buffer, receivedPacket, rc);

                log.Debug(ByteArrayToString(receivedPacket).Split(' '));
                // There is one token per received byte, and packet boundaries are not checked, so
                // one read can hold part of a packet or several packets. Bytes 0x06 0x0F 0x00
                // become the tokens 06, 0f and 00.
                return ByteArrayToString(receivedPacket).Split(' ');
            }


            internal static string ByteArrayToString(byte[] arr)
            {
                // BitConverter gives uppercase pairs joined by dashes, such as "04-0F". Replacing
                // the dashes and lowering the case yields "04 0f", the form every comparison in
                // this class expects.
                return BitConverter.ToString(arr).Replace("-", " ").ToLower();
            }

            /// <summary>
            /// Wandelt einen Hex-String in einen Ascii-String und behandelt dabei die speziellen Zeichen
            /// </summary>
            /// <param name="stringTmp"></param>
            /// <returns>Decodierter Ascii-String</returns>
            public static string hexToAscii(string stringTmp)
            {
                // Reads two characters at a time, so the input must have an even length and no
                // inner spaces; with an odd length, Substring throws on the last pair.
                string hexString = stringTmp.Trim();
                StringBuilder asciiString = new StringBuilder("");
                for (int i = 0; i < hexString.Length; i += 2)
                {
                    // A few byte values map to German umlauts and ß, ff becomes a newline, and the
                    // listed control bytes are dropped. Every other pair becomes the character
                    // with that code, so "414262" gives "ABb".
                    switch (hexString.Substring(i, 2))
                    {
                        case "8e":
                            asciiString.Append("Ä");
                            break;
                        case "99":
                            asciiString.Append("Ö");
                            break;
                        case "9a":
                            asciiString.Append("Ü");
                            break;
                        case "84":
                            asciiString.Append("ä");
                            break;
                        case "94":
                            asciiString.Append("ö");
                            break;
                        case "81":
                            asciiString.Append("ü");
                            break;
                        case "e1":
                            asciiString.Append("ß");
                            break;
                        case "ff":
                            asciiString.Append("\n");
                            break;
                        case "01":
                            asciiString.Append("");
                            break;
                        case "02":
                            asciiString.Append("");
                            break;
                        case "07":
                            asciiString.Append("");
                            break;
                        case "08":
                            asciiString.Append("");
                            break;
                        case "05":
                            asciiString.Append("");
                            break;
                        case "00":
                            asciiString.Append("");
                            break;
                        default:
                            // Unlisted values from 80 to ff become the Unicode character with the
                            // same number.
                            asciiString.Append((char)Convert.ToUInt16(hexString.Substring(i, 2), 16));
                            break;
                    }
                }
                return asciiString.ToString();
            }

            public static List<byte> processPassword(String password)
            {
                // Copies the bytes from passwordToBCD into a list, so "123456" gives 12 34 56.
                List<byte> payload = new List<byte>();
                byte[] encoded = passwordToBCD(password);
                foreach (byte b in encoded)
                {
                    payload.Add(b);
                }

                return payload;
            }

            /// <summary>
            /// Verarbeitet den Parameterwert für den Authentification-Command und liefert ein Byte-Array zurück
            /// </summary>
            /// <param name="amountString">String des gewuenschten Betrags</param>
            /// <returns>Byte-Array mit gewuenschtem Betrag</returns>
            public static byte[] ConvertStringAmountToByteArray(string amountString)
            {
                // separiert die Euro-Cent-Stellen des gewuenschten Betrags
                List<byte> payload = new List<byte>();
                int intAfterSeperator = 0;
                int intBeforeSeperator = 0;
                int lengthOfAmount = 0;
                string[] belegbetrag = new string[2];
                // Only the first separator kind found is used: a dot is checked before a comma.
                // The part before it holds the euro digits and the part after it the cents.
                if (amountString.Contains("."))
                {
                    belegbetrag = amountString.Split('.');
                }
                else if (amountString.Contains(","))
                {
                    belegbetrag = amountString.Split(',');
                }
                else
                {
                    // Without a separator the amount is whole euros.
                    belegbetrag = new string[] { amountString, "00" };
                }

                string vor = belegbetrag[0];
                // PadRight pads to at least two characters: "5" becomes "50", "05" stays as it is,
                // and an empty cents part becomes "00".
                string hinter = belegbetrag[1].PadRight(2, '0');

                // Reading "50" as hex gives 0x50, which is the BCD byte for 50 cents. A single
                // cents digit is tenths, so "5" is padded to "50" above.
                intAfterSeperator = Convert.ToInt32(hinter, 16);
                intBeforeSeperator = Convert.ToInt32(vor, 16);
                // int.Parse accepts only decimal digits, so an amount like "1a.00" throws
                // FormatException here, even though the hex parses above accept it.
                lengthOfAmount = int.Parse(vor);

                // For one to five euro digits the result is six BCD bytes, with the cents in the
                // last byte. Each pair of euro digits read as hex is one BCD byte, filled from the
                // right: "1234,56" gives 00 00 00 12 34 56, and "7.5" gives 00 00 00 00 07 50.
                char[] ba = vor.ToCharArray();
                if (ba.Length == 1)
                {
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add((byte)Convert.ToInt32(ba[0].ToString(), 16));
                    payload.Add((byte)intAfterSeperator);
                }
                else if (ba.Length == 2)
                {
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add((byte)Convert.ToInt32(ba[0].ToString() + ba[1].ToString(), 16));
                    payload.Add((byte)intAfterSeperator);
                }
                else if (ba.Length == 3)
                {
                    // With an odd digit count the leading digit gets a byte of its own: "123"
                    // gives 00 00 00 01 23 00.
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add((byte)Convert.ToInt32(ba[0].ToString(), 16));
                    payload.Add((byte)Convert.ToInt32(ba[1].ToString() + ba[2].ToString(), 16));
                    payload.Add((byte)intAfterSeperator);

                }
                else if (ba.Length == 4)
                {
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add((byte)Convert.ToInt32(ba[0].ToString() + ba[1].ToString(), 16));
                    payload.Add((byte)Convert.ToInt32(ba[2].ToString() + ba[3].ToString(), 16));
                    payload.Add((byte)intAfterSeperator);
                }
                else if (ba.Length == 5)
                {
                    payload.Add(0);
                    payload.Add(0);
                    payload.Add((byte)Convert.ToInt32(ba[0].ToString()));
                    payload.Add((byte)Convert.ToInt32(ba[1].ToString() + ba[2].ToString(), 16));
                    payload.Add((byte)Convert.ToInt32(ba[3].ToString() + ba[4].ToString(), 16));
                    payload.Add((byte)intAfterSeperator);
                }
                else if (ba.Length > 5)
                {
                    // Six or more euro digits only log the error, and the method then returns an
                    // empty array instead of six bytes.
                    log.Error("Geldbetrag zu hoch");
                    // 99999.99 (in Cent)
                }
                return payload.ToArray();

            }

            /// <summary>
            ///     Wertet die Statusinformation einer Terminalantwort aus im TLV-Container und gibt sie als String zurück
            /// </summary>
            /// <param name="str"></param>
            /// <returns>Statusinformation als String</returns>
            public static string statusInformationFromTLV(string[] str)
            {
                StringBuilder statusText = new StringBuilder();
                // The tokens are joined into one hex string, so every position below counts in
                // characters, two per byte.
                string hexStr = String.Join("", str);
                string tlvContainer = "";
                Boolean gefunden = false;
                int indexTLV = 0;

                int tlvLength;
                int tlvTag;
                // Search TLV-Container
                for (int i = 0; i < hexStr.Length; i += 2)
                {
                    // Steps by whole bytes and stops at the first 06, taken as the TLV tag. The
                    // test below needs that index to be above 0, so a packet that itself starts
                    // with 06 yields an empty result, while a packet starting 04 ff finds its 06
                    // further on.
                    if (hexStr.MySubString(i, i + 2).Equals("06"))
                    {
                        gefunden = true;
                        indexTLV = i;
                        break;
                    }
                }

                // drucken bei STATUS INFO
                if (gefunden && indexTLV > 0)
                {
                    tlvLength = Convert.ToInt32(hexStr.MySubString(indexTLV + 2, indexTLV + 4), 16);

                    // also Flag 0x24
                    if (hexStr.MySubString(indexTLV + 4, indexTLV + 6).Equals("24"))
                    {
                        tlvTag = Convert.ToInt32(hexStr.MySubString(indexTLV + 6, indexTLV + 8), 16);
                        // Only a container whose first element is 24 is read. The elements start
                        // after the 24 tag and the byte after it, eight characters past the 06.
                        tlvContainer = hexStr.Substring(indexTLV + 8);

                        try
                        {

                            bool isContainer = true;
                            while (isContainer)
                            {
                                if (tlvContainer.Length == 0) break;

                                // Each element is a tag, a one-byte length and the value. Only 07
                                // elements are kept, each decoded as one line of text, while all
                                // others are skipped by their length: 07 02 4f 4b becomes
                                // "OK\r\n". An empty 07 is skipped without a line.
                                string tlvElement = tlvContainer.MySubString(0, 2);
                                var len = Convert.ToInt32(tlvContainer.MySubString(2, 4), 16);

                                if (tlvElement.Equals("07"))
                                {
                                    if (len == 0)
                                    {
                                        tlvContainer = tlvContainer.Substring(4 + len * 2);
                                        continue;
                                    }
                                    statusText.Append(hexToAscii(tlvContainer.MySubString(4, 4 + len * 2)) + "\r\n");
                                }
                                // Cutting past the value is what moves the loop on. When a length
                                // points past the end, Substring throws; the catch logs it, and
                                // the lines read so far are returned.
                                tlvContainer = tlvContainer.Substring(4 + len * 2);
                            }


                        }
                        catch (Exception e)
                        {
                            log.Error(e.Message);
                        }
                    }
                }
                return statusText.ToString();
            }

            /// <summary>
            /// Get stateinformation from responsedata
            /// </summary>
            /// <param name="responseData"></param>
            /// <returns></returns>
            public static string GetStateInformation(string[] responseData)
            {

                // The third token decides the format. 01 means one status byte follows; it is
                // upper-cased, because the tokens are lowercase, and looked up below, so 04 ff 01
                // 0a gives "Karte einstecken oder präsentieren". Anything else is read as a TLV
                // container.
                if (responseData[2].Equals("01")) return IntermediateStatusInformation(responseData[3].ToUpper());
                else
                {

                    return statusInformationFromTLV(responseData);
                }
            }

            /// <summary>
            /// Wertet den hexadezimalen Datenstring der Terminalantwort aus und gibt die Informationen in einen ZVT-Container zurück
            /// </summary>
            /// <param name="hexString">unveränderter Original-String aus Terminal-Antwort</param>
            /// <returns></returns>
            public static ZVTObject ConvertStringToZVTObject(String hexString)
            {
                ZVTObject zvtObject = new ZVTObject();
                ArrayList tagsToLook = new ArrayList();
                ArrayList journal = new ArrayList();
                bool moreTags = true;
                // GetReturnCode strips the 04 0f header, the length and the result code from
                // hexString, so the tag walk below starts at the first data tag. If it finds no 27
                // at the three spots it checks, the string keeps its header and ReturnCode stays
                // empty.
                zvtObject.ReturnCode = GetReturnCode(ref hexString, journal);

                // Each entry is tag:label:format:length. The tag is matched case-insensitively
                // against the lowercase hex, and the format picks the branch below. For fixed
                // formats the length is a byte count; x means the length is read from the data.
                tagsToLook.Add("29:Terminal-ID:BCD:4");
                tagsToLook.Add("04:Betrag:BCD:6");
                tagsToLook.Add("0B:TA-Nr.:BCD:3");
                tagsToLook.Add("37:Org. Trace:BCD:3");
                tagsToLook.Add("0C:Zeit:BCD:3");
                tagsToLook.Add("0D:Datum:BCD:2");
                tagsToLook.Add("87:Beleg-Nr.:BCD:2");
                tagsToLook.Add("49:Währungsart:BCD:2");
                tagsToLook.Add("0E:Ablaufdatum:BCD:2");
                tagsToLook.Add("17:Seq.-Nr.:BCD:2");
                tagsToLook.Add("19:Zahlungsart:BCD:1");
                tagsToLook.Add("A0:Rückgabecode:BCD:1");
                tagsToLook.Add("88:Turnover-Nr.:BCD:3");
                tagsToLook.Add("22:PAN:LLVAR:x");
                tagsToLook.Add("4C:Geblockte Artikel:LLVAR:x");
                tagsToLook.Add("9A:Geldkarte-Record:LLLVAR:x");
                tagsToLook.Add("8A:Card-Typ:BIN:1");
                tagsToLook.Add("8C:Card-Typ-ID:BIN:1");
                tagsToLook.Add("BA:AIDpar:BIN:5");
                tagsToLook.Add("2A:VU-Nummer:ASCII:15");
                tagsToLook.Add("3B:AID:ASCII:8");
                tagsToLook.Add("8B:Cardname:LLVARASCII:x");
                tagsToLook.Add("3C:Zusatztext:LLLVARASCII:x");

                // Walks the string tag by tag. The loop stops when a branch has used up the whole
                // string, or when it reaches a tag not in the list, such as 06, where the TLV
                // container begins: an unknown tag's length is not known, so nothing after it is read.
                while (moreTags)
                {
                    // The tag is always the first two characters of what is left, because each
                    // branch cuts hexString past the field it has read.
                    string tag = hexString.MySubString(0, 2);
                    if (!tagsToLook.Cast<string>().Any(s => s.Split(':')[0].Equals(tag, StringComparison.InvariantCultureIgnoreCase))) break;
                    // Within one pass, a consumed field updates tag, and the rest of the list is
                    // still checked against the new tag. So a following field whose entry comes
                    // later in the list is read in the same pass, while one earlier in the list
                    // waits for the next pass.
                    foreach (string s in tagsToLook)
                    {
                        if (s.Split(':')[0].Equals(tag, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (s.Split(':')[2].Equals("BCD"))
                            {
                                // Some values are reformatted. The time hhmmss becomes "hh.mm Uhr"
                                // with the seconds dropped. The date field is stepped over, and
                                // BookingDate is set to the current local time. The expiry YYMM
                                // becomes MM/YY. The other BCD fields are stored as raw digits.
                                int laenge = int.Parse(s.Split(':')[3]);
                                // A BCD field of n bytes is 2n hex characters after the tag; for
                                // 29 12 34 56 78, res is "12345678".
                                string res = hexString.MySubString(2, 2 + laenge * 2);
                                // The amount's twelve digits are read as a decimal number of
                                // cents: "000000001250" gives 1250 / 100, printed as 12.5 with the
                                // current culture's decimal separator.
                                if (s.Split(':')[0].Equals("04")) zvtObject.Betrag = (Convert.ToDouble(hexString.MySubString(2, 2 + laenge * 2)) / 100).ToString("0.##");
                                else if (s.Split(':')[0].Equals("0C")) zvtObject.BookingTime = res.MySubString(0, 2) + "." + res.MySubString(2, 4) + " Uhr";
                                else if (s.Split(':')[0].Equals("0D")) zvtObject.BookingDate = DateTime.Now;
                                else if (s.Split(':')[0].Equals("0E")) zvtObject.Ablaufdatum = res.MySubString(2, 4) + "/" + res.MySubString(0, 2);
                                else if (s.Split(':')[0].Equals("0B")) zvtObject.TANr = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("37")) zvtObject.OrgTrace = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("17")) zvtObject.SeqNr = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("19")) zvtObject.Zahlungsart = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("29")) zvtObject.TerminalID = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("49")) zvtObject.CC = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("87")) zvtObject.ReceiptNr = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("A0")) zvtObject.ReturnCoe = hexString.MySubString(2, 2 + laenge * 2);
                                else if (s.Split(':')[0].Equals("88")) zvtObject.TurnoverNr = hexString.MySubString(2, 2 + laenge * 2);
                                // Cuts off the tag and its value. An empty rest ends both loops:
                                // break leaves the foreach, and moreTags ends the while.
                                hexString = hexString.Substring(2 + laenge * 2);
                                if (hexString == "")
                                {
                                    moreTags = false;
                                    break;
                                }
                                tag = hexString.MySubString(0, 2);
                            }
                            else if (s.Split(':')[2].Equals("LLVAR"))
                            {
                                // An LLVAR length is two bytes whose f nibbles are dropped,
                                // leaving digits that form a decimal count. For example, f1 f6
                                // gives "1" + "6", so 16 value bytes, 32 characters, follow the
                                // six characters of tag and length.
                                string one = hexString.MySubString(2, 4).Replace("f", "");
                                string two = hexString.MySubString(4, 6).Replace("f", "");
                                int laenge = int.Parse(one + two);
                                if (s.Split(':')[0].Equals("22"))
                                {
                                    zvtObject.PAN = hexString.MySubString(6, 6 + laenge * 2);
                                }
                                else if (s.Split(':')[0].Equals("4C"))
                                {
                                    zvtObject.BlockedArticel = hexString.MySubString(6, 6 + laenge * 2);
                                }
                                hexString = hexString.Substring(6 + laenge * 2);
                                if (hexString == "")
                                {
                                    moreTags = false;
                                    break;
                                }
                                tag = hexString.MySubString(0, 2);
                            }
                            else if (s.Split(':')[2].Equals("LLLVAR"))
                            {
                                // Works like LLVAR with three length bytes: f0 f1 f2 gives 12
                                // bytes, and the value starts eight characters in.
                                string one = hexString.MySubString(2, 4).Replace("f", "");
                                string two = hexString.MySubString(4, 6).Replace("f", "");
                                string three = hexString.MySubString(6, 8).Replace("f", "");
                                int laenge = int.Parse(one + two + three);
                                zvtObject.MoneyCardRecord = hexString.MySubString(8, 8 + laenge * 2);
                                hexString = hexString.Substring(8 + laenge * 2);
                                if (hexString == "")
                                {
                                    moreTags = false;
                                    break;
                                }
                                tag = hexString.MySubString(0, 2);
                            }
                            else if (s.Split(':')[2].Equals("BIN"))
                            {
                                // BIN fields are kept as hex text, not decoded.
                                int laenge = int.Parse(s.Split(':')[3]);
                                string value = hexString.MySubString(2, 2 + laenge * 2);
                                if (s.Split(':')[0].Equals("BA")) zvtObject.AIDPar = value;
                                else if (s.Split(':')[0].Equals("8A")) zvtObject.CardTypeID = value;
                                else if (s.Split(':')[0].Equals("8C")) zvtObject.CardTypeID = value;
                                hexString = hexString.Substring(2 + laenge * 2);
                                if (hexString == "")
                                {
                                    moreTags = false;
                                    break;
                                }
                                tag = hexString.MySubString(0, 2);
                            }
                            else if (s.Split(':')[2].Equals("ASCII"))
                            {
                                // ASCII fields have a fixed byte count from the list and are
                                // decoded with hexToAscii, so the 2A field always takes 15 bytes,
                                // 30 characters.
                                int laenge = int.Parse(s.Split(':')[3]);
                                string text = hexToAscii(hexString.MySubString(2, 2 + laenge * 2));
                                if (s.Split(':')[0].Equals("3B")) zvtObject.AID = text;
                                if (s.Split(':')[0].Equals("2A")) zvtObject.VUNumber = text;
                                hexString = hexString.Substring(2 + laenge * 2);
                                if (hexString == "")
                                {
                                    moreTags = false;
                                    break;
                                }
                                tag = hexString.MySubString(0, 2);
                            }
                            else if (s.Split(':')[2].Equals("LLVARASCII"))
                            {
                                // Uses the same length rule as LLVAR, and the value is decoded as
                                // text.
                                string one = hexString.MySubString(2, 4).Replace("f", "");
                                string two = hexString.MySubString(4, 6).Replace("f", "");
                                int laenge = int.Parse(one + two);
                                string cardName = hexToAscii(hexString.MySubString(6, 6 + laenge * 2));
                                hexString = hexString.Substring(6 + laenge * 2);
                                if (hexString == "")
                                {
                                    moreTags = false;
                                    break;
                                }
                                tag = hexString.MySubString(0, 2);
                            }
                            else if (s.Split(':')[2].Equals("LLLVARASCII"))
                            {
                                string one = hexString.MySubString(2, 4).Replace("f", "");
                                string two = hexString.MySubString(4, 6).Replace("f", "");
                                string three = hexString.MySubString(6, 8).Replace("f", "");
                                int laenge = int.Parse(one + two + three);
                                string additionalText = hexToAscii(hexString.MySubString(8, 8 + laenge * 2));
                                // The 3C text uses the three-byte LLLVAR length and is stored
                                // decoded in AdditionalText.
                                if (s.Split(':')[0].Equals("3C")) zvtObject.AdditionalText = additionalText;
                                hexString = hexString.Substring(8 + laenge * 2);
                                if (hexString == "")
                                {
                                    moreTags = false;
                                    break;
                                }
                                tag = hexString.MySubString(0, 2);
                            }
                        }
                        else if (tag.Equals("06"))
                        {
                            // A 06 tag ends the walk here only if it comes up while a pass is
                            // still running; otherwise the check at the top of the loop stops on
                            // it as an unknown tag.
                            moreTags = false;
                            break;
                        }
                    }
                }
                // Fields absent from the data keep the values ZVTObject starts with.
                return zvtObject;
            }

            private static string GetReturnCode(ref string hexString, ArrayList journal)
            {
                // Returns an empty code and leaves hexString unchanged when the string does not
                // start with 040f or none of the three checks matches.
                string returnCode = string.Empty;

                // Looks for the 27 marker at character 10, then 8, then 6, and the first hit wins.
                // The code is the next byte, and hexString is cut right after it through the ref
                // parameter. For 040f0227, then 00, then data starting 04, the third check
                // matches, "00" is returned, and only the data is left.
                if (hexString.MySubString(0, 4).Equals("040f") && hexString.MySubString(10, 12).Equals("27"))
                {
                    returnCode = hexString.MySubString(12, 14);
                    hexString = hexString.Substring(14);
                }
                else if (hexString.MySubString(0, 4).Equals("040f") && hexString.MySubString(8, 10).Equals("27"))
                {
                    returnCode = hexString.MySubString(10, 12);
                    hexString = hexString.Substring(12);
                }
                else if (hexString.MySubString(0, 4).Equals("040f") && hexString.MySubString(6, 8).Equals("27"))
                {
                    returnCode = hexString.MySubString(8, 10);
                    hexString = hexString.Substring(10);
                }
                return returnCode;
            }

            /// <summary>
            /// Gibt anhand des ZVTPaymenttype den hexadezimalen Type abhängig vom Terminaltype zurück
            /// </summary>
            /// <param name="pPaymentType"></param>
            /// <param name="pTerminal"></param>
            /// <returns></returns>
            public static int GetPaymentTypeInt(ZVTPaymentType pPaymentType, ZVTEcTerminal pTerminal)
            {
                // Two payment types pass their own enum value through. The others map to one of
                // two fixed numbers, depending on whether pTerminal is the one terminal value
                // compared here. Any unlisted type gets the same pair as
                // TerminalConfigWithoutMoneyCard.
                switch (pPaymentType)
                {
                    case ZVTPaymentType.EuroELVOffline:
                        return (int)pPaymentType;
                    case ZVTPaymentType.EuroELVOnline:
                        return pTerminal == ZVTEcTerminal.Ingenico ? 20 : 32;
                    case ZVTPaymentType.girocard:
                        return pTerminal == ZVTEcTerminal.Ingenico ? 30 : 34;
                    case ZVTPaymentType.GeldKarte:
                        return pTerminal == ZVTEcTerminal.Ingenico ? 10 : 16;
                    case ZVTPaymentType.TerminalConfigWithoutMoneyCard:
                        return pTerminal == ZVTEcTerminal.Ingenico ? 30 : 64;
                    case ZVTPaymentType.TerminalConfigWithMoneyCard:
                        return pTerminal == ZVTEcTerminal.Ingenico ? 30 : 80;
                    case ZVTPaymentType.WorldlineValia:
                        return (int)pPaymentType;
                    default:
                        return pTerminal == ZVTEcTerminal.Ingenico ? 30 : 64;
                }
            }


            /// <summary>
            /// Gibt die ThemaId aus dem 06d3-Paket
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static ReceiptObject Process06d3Blockprinting(String str)
            {
                string tlvContainer = "";
                ReceiptObject payObj = new ReceiptObject();

                int indexTLV = -1;
                int from = -1;

                // Entries are tag:length, and a tag is one or two bytes. The switch below sets how
                // many characters each tag skips.
                ArrayList tagsToLook = new ArrayList();
                StringBuilder output = new StringBuilder();
                Boolean printMerchant = false;
                Boolean printCustomer = false;
                Boolean printAdministration = false;
                Boolean isHeader = false;
                Boolean gefunden = false;
                Boolean with81 = false;

                // Add available tags
                tagsToLook.Add("1f07:1");
                tagsToLook.Add("1f37:1");
                tagsToLook.Add("14:1");
                tagsToLook.Add("09:1");
                tagsToLook.Add("25:x");
                tagsToLook.Add("07:x");

                // Characters 4 to 6 are the length byte after 06 d3. ff there shifts the data by
                // two bytes, so the scan for the TLV tag starts at character 10 instead of 6.
                if (str.MySubString(4, 6).Equals("ff"))
                {
                    isHeader = true;
                    from = 10;
                }
                else
                {
                    isHeader = false;
                    from = 6;
                }

                for (int i = from; i < str.Length; i += 2)
                {
                    // The first 06 after the header starts the TLV container. With a header, if
                    // the next-but-one byte is 81, the container starts 6 characters in; otherwise
                    // 8 characters in. Without a header it starts 6 characters in after 06 81, and 4
                    // after a one-byte length.
                    if (str.MySubString(i, i + 2).Equals("06"))
                    {
                        gefunden = true;
                        indexTLV = i;
                        // with81 also decides later how far tag 25 is skipped.
                        if (str.MySubString(i + 2, i + 4).Equals("81")) with81 = true;
                        if (isHeader)
                        {
                            if (str.MySubString(indexTLV + 4, indexTLV + 6).Equals("81"))
                            {
                                tlvContainer = str.Substring(indexTLV + 6);
                            }
                            else
                            {
                                tlvContainer = str.Substring(indexTLV + 8);
                            }
                        }
                        else
                        {
                            tlvContainer = str.Substring(indexTLV + (with81 ? 6 : 4));
                        }
                        break;
                    }
                }

                bool isContainer = true;
                bool moreElements = true;
                // Each pass goes once through the known tags in list order and consumes any tag
                // standing at the front of the container when its turn comes. The loop ends when a
                // pass consumes nothing, when the container is empty, or when tag 25 or 09 stops
                // it.
                while (isContainer)
                {
                    if (tlvContainer.Length == 0) break;

                    string tlvElement = tlvContainer.MySubString(0, 2);
                    string beforePass = tlvContainer;
                    foreach (string s in tagsToLook)
                    {
                        if (!moreElements) break;
                        // If the front of the container matches none of the known tags, nothing is
                        // consumed, and the parse ends after this pass.
                        if (tlvContainer.MySubString(0, 4).Equals(s.Split(':')[0]) || tlvContainer.MySubString(0, 2).Equals(s.Split(':')[0]))
                        {
                            int len;
                            switch (s.Split(':')[0])
                            {
                                case "1f07":
                                    // The value byte follows the two tag bytes and a length byte,
                                    // at characters 6 to 8, so 1f 07 01 02 marks a customer
                                    // receipt. The whole element, eight characters, is consumed.
                                    switch (tlvContainer.MySubString(6, 8))
                                    {
                                        case "01":
                                            printMerchant = true;
                                            payObj.receiptType = ZVTReceiptType.MerchantReceipt;
                                            break;
                                        case "02":
                                            printCustomer = true;
                                            payObj.receiptType = ZVTReceiptType.CustomerReceipt;
                                            break;
                                        case "03":
                                            printAdministration = true;
                                            payObj.receiptType = ZVTReceiptType.AdministrationReceipt;
                                            break;
                                    }
                                    tlvContainer = tlvContainer.Substring(8);
                                    // continue moves on to the next entry in the list within this
                                    // pass, not back to the first entry.
                                    continue;
                                case "1f37": // PrintInfo-Length: 1 Byte
                                    // Skipped as eight characters, tag, length and one value byte,
                                    // without reading the value.
                                    tlvContainer = tlvContainer.Substring(8);
                                    continue;
                                case "14": // DateTime: 4 Byte
                                    // Only six characters, the tag and two more bytes, are
                                    // skipped.
                                    tlvContainer = tlvContainer.Substring(6);
                                    continue;
                                case "09": // ThemaId: 1 Byte
                                    // 09 is skipped the same way, six characters, whether its
                                    // value is 00 or not; only when nothing follows does it also
                                    // end the whole parse.
                                    if (tlvContainer.MySubString(4, 6).Equals("00"))
                                    {
                                        tlvContainer = tlvContainer.Substring(6);
                                        continue;
                                    }
                                    if (!tlvContainer.MySubString(4, 6).Equals("00"))
                                    {
                                        tlvContainer = tlvContainer.Substring(6);
                                        if (tlvContainer.Length == 0)
                                        {
                                            moreElements = false;
                                            isContainer = false;
                                            break;
                                        }
                                        continue;
                                    }
                                    continue;
                                case "25":  // Parameter-Format: 1 Byte
                                    // When tag 25 is followed by a non-zero byte, the number of
                                    // characters skipped depends on the header and the 81 marker:
                                    // without either, the tag and its one-byte length are skipped.
                                    // A zero byte after the tag ends the parse.
                                    if (!tlvContainer.MySubString(2, 4).Equals("00"))
                                    {
                                        if (isHeader && with81)
                                            tlvContainer = tlvContainer.Substring(6);
                                        if (!isHeader && with81)
                                            tlvContainer = tlvContainer.Substring(6);
                                        if (isHeader && !with81)
                                            tlvContainer = tlvContainer.Substring(8);
                                        if (!isHeader && !with81)
                                            tlvContainer = tlvContainer.Substring(4);
                                        // This break ends only the switch; the foreach goes on to
                                        // 07, the last entry in the list.
                                        break;
                                    }
                                    moreElements = false;
                                    isContainer = false;
                                    break;
                                case "07": // reiner Text - kann mehrere Zeilen enthalten
                                    // A text element has a one-byte length read as hex: 07 03 41
                                    // 42 43 appends "ABC\r\n".
                                    len = getIntFromHex(tlvContainer.MySubString(2, 4));
                                    if (tlvContainer.MySubString(4, (4 + len * 2)).Equals("03"))
                                    {
                                        // Bestätigungs-Kommando am Ende des 06d3-Pakets - wird nicht gedruckt
                                        tlvContainer = tlvContainer.Substring(4+len*2);
                                        continue;
                                    }
                                    else
                                    {
                                        output.Append(hexToAscii(tlvContainer.MySubString(4, 4 + len * 2)) + "\r\n");
                                        tlvContainer = tlvContainer.Substring(4 + len * 2);
                                    }
                                    break;
                            }
                        }
                    }
                    if (tlvContainer == beforePass) break;
                }
                // The text lines are returned together with the receipt type from 1f07; without a
                // 1f07 element the type keeps the value ReceiptObject starts with.
                payObj.receiptValue = output.ToString();
                return payObj;
            }

            public static int getIntFromHex(String hexString)
            {
                // Parses hex digits of either case without a prefix: "1a" gives 26 and "ff" gives
                // 255. An empty or non-hex string throws FormatException.
                return int.Parse(hexString, NumberStyles.HexNumber);
            }


            /// <summary>
            /// Specific implementation for BCD of EMP31 (leftmost byte odd -> pad with 0)
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static byte[] stringToBCD(String str)
            {
                // Turns each pair of characters into one byte, high nibble first. An odd length
                // gets a trailing 0, so "123" becomes "1230" and yields 12 30, while "12ab" yields
                // 12 ab. Letters from a or A count upward from 10.
                int len = str.Length;
                int lenCheck = len % 2;
                if (lenCheck != 0)
                {
                    str = str + "0";
                    len = str.Length;
                }
                byte[] utf8Encoded = new byte[len];
                // After padding the length is even, so it is either 0, which gives an empty array,
                // or at least 2 and is halved here.
                if (len >= 2)
                {
                    len = len / 2;
                }

                byte[] encoded = new byte[len];
                utf8Encoded = System.Text.Encoding.ASCII.GetBytes(str);
                // convert
                int i;
                int i1;
                // b walks the output bytes, and characters 2b and 2b+1 supply its high and low
                // nibble.
                for (int b = 0; b < str.Length / 2; b++)
                {
                    if (utf8Encoded[2 * b] >= 0x30 && utf8Encoded[2 * b] <= 0x39)
                        i = utf8Encoded[2 * b] - 0x30;
                    else if (utf8Encoded[2 * b] >= 0x61 && utf8Encoded[2 * b] <= 0x7a)
                        i = utf8Encoded[2 * b] - 0x61 + 0x0A;
                    else
                        i = utf8Encoded[2 * b] - 0x41 + 0x0A;

                    if (utf8Encoded[(2 * b) + 1] >= 0x30 && utf8Encoded[(2 * b) + 1] <= 0x39)
                        i1 = utf8Encoded[(2 * b) + 1] - 0x30;
                    else if (utf8Encoded[(2 * b) + 1] >= 0x61 && utf8Encoded[(2 * b) + 1] <= 0x7a)
                        i1 = utf8Encoded[(2 * b) + 1] - 0x61 + 0x0A;
                    else
                        i1 = utf8Encoded[(2 * b) + 1] - 0x41 + 0x0A;

                    // The high nibble is shifted four bits left and the low one added: '4' and '2'
                    // give (4 << 4) + 2 = 0x42.
                    int intValue = (i << 4) + i1;
                    byte byteValue = (byte)intValue;
                    encoded[b] = byteValue;
                }

                return encoded;
            }

            /// <summary>
            /// Uses the same pair-to-nibble packing as stringToBCD; an odd password such as "12345"
            /// is padded to "123450" and yields 12 34 50.
            /// </summary>
            public static byte[] passwordToBCD(String passwordStr)
            {
                int len = passwordStr.Length;
                int lenCheck = len % 2;
                if (lenCheck != 0)
                {
                    passwordStr = passwordStr + "0";
                    len = passwordStr.Length;
                }
                byte[] utf8Encoded = new byte[len];
                if (len >= 2)
                {
                    len = len / 2;
                }

                byte[] encoded = new byte[len];
                utf8Encoded = System.Text.Encoding.ASCII.GetBytes(passwordStr);
                // convert
                int i;
                int i1;
                // The loop runs over the padded length, so the added 0 becomes the low nibble of
                // the last byte.
                for (int b = 0; b < passwordStr.Length / 2; b++)
                {
                    if (utf8Encoded[2 * b] >= 0x30 && utf8Encoded[2 * b] <= 0x39)
                        i = utf8Encoded[2 * b] - 0x30;
                    else if (utf8Encoded[2 * b] >= 0x61 && utf8Encoded[2 * b] <= 0x7a)
                        i = utf8Encoded[2 * b] - 0x61 + 0x0A;
                    else
                        i = utf8Encoded[2 * b] - 0x41 + 0x0A;

                    if (utf8Encoded[(2 * b) + 1] >= 0x30 && utf8Encoded[(2 * b) + 1] <= 0x39)
                        i1 = utf8Encoded[(2 * b) + 1] - 0x30;
                    else if (utf8Encoded[(2 * b) + 1] >= 0x61 && utf8Encoded[(2 * b) + 1] <= 0x7a)
                        i1 = utf8Encoded[(2 * b) + 1] - 0x61 + 0x0A;
                    else
                        i1 = utf8Encoded[(2 * b) + 1] - 0x41 + 0x0A;

                    int intValue = (i << 4) + i1;
                    byte byteValue = (byte)intValue;
                    encoded[b] = byteValue;
                }

                return encoded;
            }

            public static string IntermediateStatusInformation(string Status)
            {
                // Status is compared as uppercase hex, which GetStateInformation provides by
                // upper-casing first. Every test runs, but all the codes differ, so at most one
                // matches, and an unlisted code keeps the default text.
                string Statustext = "unbekannter Zwischenstatus";
                if (Status.Equals("00")) Statustext = "BZT wartet auf Betragbestätigung";
                if (Status.Equals("01")) Statustext = "Kundeneingabe, bitte warten...";
                if (Status.Equals("02")) Statustext = "Kundeneingabe, bitte warten...";
                if (Status.Equals("03")) Statustext = "Vorgang nicht möglich";
                if (Status.Equals("04")) Statustext = "BZT wartet auf Antwort vom FEP";
                if (Status.Equals("05")) Statustext = "BZT sendet Autostorno";
                if (Status.Equals("06")) Statustext = "BZT sendet Nachbuchungen";
                if (Status.Equals("07")) Statustext = "Karte nicht zugelassen";
                if (Status.Equals("08")) Statustext = "Karte unbekannt";
                if (Status.Equals("09")) Statustext = "Karte verfallen";
                if (Status.Equals("0A")) Statustext = "Karte einstecken oder präsentieren";
                if (Status.Equals("0B")) Statustext = "Bitte Karte entnehmen!";
                if (Status.Equals("0C")) Statustext = "Karte nicht lesbar!";
                if (Status.Equals("0D")) Statustext = "Vorgang abgebrochen";
                if (Status.Equals("0E")) Statustext = "Vorgang wird bearbeitet, bitte warten...";
                if (Status.Equals("0F")) Statustext = "Automatischer Kassenschnitt, bitte warten...";
                if (Status.Equals("10")) Statustext = "Karte ungültig";
                if (Status.Equals("11")) Statustext = "Guthabenanzeige";
                if (Status.Equals("12")) Statustext = "Systemfehler";
                if (Status.Equals("13")) Statustext = "Zahlung nicht möglich";
                if (Status.Equals("14")) Statustext = "Guthaben nicht ausreichend";
                if (Status.Equals("15")) Statustext = "Geheimzahl falsch";
                if (Status.Equals("16")) Statustext = "Limit nicht ausreichend";
                if (Status.Equals("17")) Statustext = "Bitte warten...";
                if (Status.Equals("18")) Statustext = "Geheimzahl zu oft falsch";
                if (Status.Equals("19")) Statustext = "Kartendaten falsch";
                if (Status.Equals("1A")) Statustext = "Servicemodus";
                if (Status.Equals("1B")) Statustext = "Zahlung erfolgt. Bitte tanken";
                if (Status.Equals("1C")) Statustext = "Genehmigung 00\nZahlung erfolgt!";
                if (Status.Equals("1D")) Statustext = "Autorisierung nicht möglich";
                if (Status.Equals("26")) Statustext = "BZT wartet auf Eingabe der Mobilfunknummer";
                if (Status.Equals("27")) Statustext = "BZT wartet auf Wiederholung der Mobilfunknummer";
                if (Status.Equals("28")) Statustext = "Währung auswählen, bitte warten...";
                if (Status.Equals("29")) Statustext = "Sprache auswählen, bitte warten...";
                if (Status.Equals("2A")) Statustext = "zum Aufladen bitte Karte einstecken";
                if (Status.Equals("2B")) Statustext = "Notfalltransaktion, bitte warten!";
                if (Status.Equals("2C")) Statustext = "Anwendungsauswahl, bitte warten!";

                if (Status.Equals("41")) Statustext = "Kundeneingabe, bitte warten!";
                if (Status.Equals("42")) Statustext = "Kundeneingabe, bitte warten!";
                if (Status.Equals("43")) Statustext = "Vorgang nicht möglich";
                if (Status.Equals("44")) Statustext = "BZT wartet auf Antwort vom FEP";
                if (Status.Equals("45")) Statustext = "BZT sendet Autostorno";
                if (Status.Equals("46")) Statustext = "BZT sendet Nachbuchungen";
                if (Status.Equals("47")) Statustext = "Karte nicht zugelassen";
                if (Status.Equals("48")) Statustext = "Karte unbekannt / undefiniert";
                if (Status.Equals("49")) Statustext = "Karte verfallen";
                if (Status.Equals("4A")) Statustext = "Karte einstecken";
                if (Status.Equals("4B")) Statustext = "Bitte Karte entnehmen";
                if (Status.Equals("4C")) Statustext = "Karte nicht lesbar";
                if (Status.Equals("4D")) Statustext = "Vorgang abgebrochen";
                if (Status.Equals("4E")) Statustext = "Vorgang wird bearbeitet bitte warten";
                if (Status.Equals("4F")) Statustext = "BZT leitet einen automatischen Kassenabschluß ein";
                if (Status.Equals("50")) Statustext = "Karte ungültig";
                if (Status.Equals("51")) Statustext = "Guthabenanzeige";
                if (Status.Equals("52")) Statustext = "Systemfehler";
                if (Status.Equals("53")) Statustext = "Zahlung nicht möglich";
                if (Status.Equals("54")) Statustext = "Guthaben nicht ausreichend";
                if (Status.Equals("55")) Statustext = "Geheimzahl falsch";
                if (Status.Equals("56")) Statustext = "Limit nicht ausreichend";
                if (Status.Equals("57")) Statustext = "Bitte warten...";
                if (Status.Equals("58")) Statustext = "Geheimzahl zu oft falsch";
                if (Status.Equals("59")) Statustext = "Kartendaten falsch";
                if (Status.Equals("5A")) Statustext = "Servicemodus";
                if (Status.Equals("5B")) Statustext = "Zahlung erfolgt. Betankung jetzt starten.";
                if (Status.Equals("5C")) Statustext = "Zahlung erfolgt. Ware entnehmen!";
                if (Status.Equals("5D")) Statustext = "Autorisierung nicht möglich";
                if (Status.Equals("66")) Statustext = "BZT wartet auf Eingabe der Mobilfunknummer";
                if (Status.Equals("67")) Statustext = "BZT wartet auf Wiederholung der Mobilfunknummer";
                if (Status.Equals("68")) Statustext = "Einstecken der Kundenkarte erkannt";
                if (Status.Equals("69")) Statustext = "Bitte DCC auswählen";
                if (Status.Equals("A0")) Statustext = "Karte entnehmen - Belege werden gedruckt";
                if (Status.Equals("C7")) Statustext = "BZT wartet auf Eingabe des Kilometerstands";
                if (Status.Equals("C8")) Statustext = "BZT wartet auf Kassierer";
                if (Status.Equals("C9")) Statustext = "BZT leitet eine automatische Diagnose ein";
                if (Status.Equals("CA")) Statustext = "BZT leitet eine automatische Initialisierung ein";
                if (Status.Equals("CB")) Statustext = "Händlerjournal voll";
                if (Status.Equals("CC")) Statustext = "Lastschrift nicht möglich, PIN notwendig";
                if (Status.Equals("D2")) Statustext = "Datenverbindung wird hergestellt";
                if (Status.Equals("D3")) Statustext = "Datenverbindung besteht";
                if (Status.Equals("E0")) Statustext = "BZT wartet auf Anwendungsauswahl";
                if (Status.Equals("E1")) Statustext = "BZT wartet auf Sprachauswahl";
                if (Status.Equals("E2")) Statustext = "BZT fordert auf die Reinigungskarte zu benutzen";
                if (Status.Equals("F1")) Statustext = "Offline";
                if (Status.Equals("F2")) Statustext = "Online";
                if (Status.Equals("F3")) Statustext = "Offline Transaktion";
                if (Status.Equals("FF")) Statustext = "Erweiterte Informationen im TLV-Container";
                return Statustext;



            }

        }
    }
}
