/*
 * Registers the cash register with the terminal and works out the terminal's make from its
 * replies. Handle connects, sends the registration frame and enters GetResponse. GetResponse is a
 * loop that reads each reply as an array of hex byte strings, acknowledges it and decides whether
 * to keep reading. When fetchStatusFromTerminal is set, the first completion triggers
 * GetStatusAndVersionFromTerminal, which sends a status enquiry and sets _statusRequested so the
 * next completion ends the loop. RegistrationStatus becomes true only on the success paths, and
 * TerminalTyp is set only when a completion goes through the branch that reads the model text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;
using ZVT.Commands.APDU;
using ZVT.Commands.APDU.Enums;
using ZVT.Extensions;
using ZVT.Utility;

namespace ZVT.Commands
{
    public class ZVTRegister : RequestCommand
    {

        // Felder
        private readonly ZVTClasses _registrationClass = ZVTClasses.Registration;
        private readonly ZVTInstr _registrationInstr = ZVTInstr.Registration;

        // Eigenschaften
        private RegistrationDataBlock RegisterDataBlock { get; set; }
        /// <summary>
        /// Set from the model text of a completion in the 060f else branch; stays at its default
        /// otherwise.
        /// </summary>
        public ZVTEnums.ZVTEcTerminal TerminalTyp { get; set; }

        /// <summary>
        /// When true, a successful completion is followed by a status enquiry before registration
        /// counts as finished.
        /// </summary>
        public bool fetchStatusFromTerminal { get; set; }

        /// <summary>
        /// True only after one of the success branches in GetResponse; stays false after 84 errors,
        /// the protocol error path or an exception.
        /// </summary>
        public bool RegistrationStatus = false;

        string _stateinformation = string.Empty;

        /// <summary>
        /// Set once the status enquiry is sent; its completion then ends the registration.
        /// </summary>
        private bool _statusRequested = false;

        /// <summary>
        /// fetchStatusFromTerminal defaults to false and forceBlockprinting to true; both are fixed
        /// at construction.
        /// </summary>
        public ZVTRegister(string password, Commands.APDU.Enums.ZVTConfigBytes configByte, bool fetchStatusFromTerminal = false, bool forceBlockprinting = true)
        {
            this.ControlField.CLASS = _registrationClass;
            this.ControlField.INSTR = _registrationInstr;
            this.fetchStatusFromTerminal = fetchStatusFromTerminal;
            this.RegisterDataBlock = new RegistrationDataBlock(password, configByte, forceBlockprinting);
        }

        /// <summary>
        /// The length byte is written as Length (0 unless set) and replaced by EditLength after the
        /// data block, TLV container included, is appended.
        /// </summary>
        public override List<byte> GetAPDUBlock()
        {
            List<byte> result = new List<byte>();

            // ControlField.CLASS (Byte 0)
            result.Add(((byte)this.ControlField.CLASS));

            // ControlField.INSTR
            result.Add((byte)this.ControlField.INSTR);

            // Length (max. 255 Bytes)
            result.Add(this.Length);

            // Daten
            result.AddRange(RegisterDataBlock.GetDataBlock());

            // Update LengthByte
            this.EditLength(ref result);

            return result;
        }

        private static readonly log4net.ILog log = LogManager.GetLogger("ZVTRegister");


        public override void Handle()
        {


            log.Debug(ZVTHelper.MakeNice(this.GetAPDUBlock()));
            try
            {

                this.CommandSocket.Connect(SocketFactory._remoteEP);
                this.CommandSocket.Send(this.GetAPDUBlock().ToArray());
                // Unlike the other commands, replies are handled by this class's own loop rather
                // than by ZVTHelper.HandleResponse.
                this.GetResponse();
            }
            catch (System.Net.Sockets.SocketException exc)
            {

                log.Error("SocketException. Bitte prüfen Sie, ob die IP-Adresse und der Port korrekt angegeben wurde.\nSollte dies korrekt sein, prüfen Sie ob das ZVT-Protokoll am Terminal aktiviert wurde.\nFehlerdetails: " + exc.Message);
                // Only SocketException is logged here, and the socket is not shut down on this
                // path.
                throw exc;
            }
        }


        private void GetResponse()
        {


            // goOn is cleared only by a success, the 8000-prefixed 061e reply or an 84 error; any
            // other reply keeps the loop reading.
            var goOn = true;
            while (goOn)
            {
                // One reply per pass; the switch key joins its first two entries, so "80" and "00"
                // give "8000".
                var _response = ZVTHelper.GetECResponseString(this.CommandSocket);

                switch (_response[0] + _response[1])
                {

                    case ("8000"):


                        try
                        {
                            // An acknowledgement may carry a completion in the same read, with its
                            // code in entries 3 and 4; replies shorter than five entries throw and
                            // are caught below.
                            if ((_response?[3] + _response?[4]).Equals("060f"))
                            {
                                var _responseWithoutFirstItems = _response.Skip(3).ToArray();
                                log.Info("Terminal-ID: " + ZVTHelper.GetTerminalID(_responseWithoutFirstItems));
                                log.Info("Währungscode: " + ZVTHelper.GetCurrencyCodeFromTerminal(_responseWithoutFirstItems));

                                // With status fetching on, the loop keeps running and waits for
                                // the status replies; the status enquiry is sent once.
                                if (this.fetchStatusFromTerminal && !_statusRequested)
                                {
                                    this.GetStatusAndVersionFromTerminal();
                                }
                                else
                                {
                                    log.Info("Registration Erfolgreich");
                                    RegistrationStatus = true;
                                    goOn = false;
                                    this.CommandSocket.Send(ZVTSetup.success);
                                }
                            }
                            else if ((_response?[3] + _response?[4]).Equals("061e"))
                            {
                                log.Error("Protokoll Error (Data Format Error) bzw. NAK");
                                // This protocol error still gets the success acknowledgement
                                // before the loop ends, and RegistrationStatus stays false.
                                this.CommandSocket.Send(ZVTSetup.success);

                                goOn = false;
                            }
                        }
                        catch (IndexOutOfRangeException)
                        {
                            // Short replies land here; the loop then reads the next reply without
                            // acknowledging this one.
                            log.Debug("Spezialfall Ingenico nicht erkannt!");
                        }

                        break;

                    case ("04ff"):
                        // Acknowledged and otherwise ignored; the loop keeps waiting.
                        this.CommandSocket.Send(ZVTSetup.success);
                        break;

                    case ("061e"):


                        // At the start of a reply this code does not end the loop, unlike the 061e
                        // found after an 8000 acknowledgement.
                        this.CommandSocket.Send(ZVTSetup.success);
                        break;

                    case ("060f"):
                    {
                        var _responseWithoutFirstItems = _response.Skip(3).ToArray();

                        //Check auf ENDE DATEN
                        if (!_statusRequested && (_responseWithoutFirstItems.Contains("19") || _responseWithoutFirstItems.Contains("29")))
                        {
                            log.Info("Terminal-ID: " + ZVTHelper.GetTerminalID(_responseWithoutFirstItems));
                            log.Info("Währungscode: " + ZVTHelper.GetCurrencyCodeFromTerminal(_responseWithoutFirstItems));

                            if (this.fetchStatusFromTerminal)
                            {
                                this.GetStatusAndVersionFromTerminal();
                            }
                            else
                            {
                                log.Info("Registration Erfolgreich"); 
                                RegistrationStatus = true;
                                goOn = false;
                                this.CommandSocket.Send(ZVTSetup.success);
                            }
                        }
                        else
                        {

                            // A completion without those entries, or the completion of the status
                            // enquiry, still counts as a successful registration.
                            this.CommandSocket.Send(ZVTSetup.success);
                            // The model text is read after the first six entries of the raw reply,
                            // header included; see GetECTypByResponseData.
                            this.TerminalTyp = this.GetECTypByResponseData(_response);
                            log.Debug(this.TerminalTyp.ToString());
                            log.Info("Registration Erfolgreich");


                            RegistrationStatus = true;
                            goOn = false;

                        }
                        break;
                    }

                    // 84 XX Errors

                    default:
                        // Only 84 replies end the loop here; other unknown codes are dropped
                        // without an acknowledgement and the loop reads again.
                        if (_response[0].Equals("84"))
                        {
                            // ZVTHelper.HandleZVTError gets the socket and the error looked up
                            // from the second entry of the reply.
                            ZVTHelper.HandleZVTError(this.CommandSocket, Utility.ZVTErrorHelper.getError(_response[1]));

                            goOn = false;
                        }
                        break;

                }


            }

            // Reached only after goOn is cleared.
            this.CommandSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both);


        }

        /// <summary>
        /// Order: acknowledge the pending completion, then send the enquiry, then set
        /// _statusRequested so the next completion ends registration.
        /// </summary>
        private void GetStatusAndVersionFromTerminal()
        {
            log.Info("Rufe Status und Softwareversion von Terminal ab...");
            log.Debug(string.Format("Aktuelle Daten: {0}", ZVTHelper.MakeNice(this.RegisterDataBlock.GetDataBlock())));
            this.CommandSocket.Send(ZVTSetup.success);
            // GetDataBlock is rebuilt here, and only its first three bytes reach the enquiry.
            this.CommandSocket.Send(this.BuildStatusByteArray(this.RegisterDataBlock.GetDataBlock()));
            _statusRequested = true;

        }

        /// <summary>
        /// Turns the reply after its first six entries into ASCII, trims it and matches it against
        /// model markers. The checks run in order, so Ingenico patterns win over CCV and CCV wins
        /// over Verifone.
        /// </summary>
        private ZVTEnums.ZVTEcTerminal GetECTypByResponseData(string[] responseString)
        {
            string _aktuelleModelDaten;

            // For example, { "06", "0f", len, a, b, c, "41", "42" } concatenates to "4142" before
            // conversion.
            var _zvtModelString = string.Concat(responseString.Skip(6));

            _aktuelleModelDaten = ZVTHelper.hexToAscii(_zvtModelString).Trim();

            log.Debug(_aktuelleModelDaten);

            if (_aktuelleModelDaten.EndsWith("Std") ||
                    _aktuelleModelDaten.EndsWith("Std-T") ||
                     _aktuelleModelDaten.EndsWith("MICP") ||
                     _aktuelleModelDaten.EndsWith("STRC") ||
                     _aktuelleModelDaten.EndsWith("TRC") ||
                     _aktuelleModelDaten.EndsWith("CoBa") ||
                      _aktuelleModelDaten.MySubString(1, 2).Equals("07") ||
                      _aktuelleModelDaten.MySubString(1, 2).Equals("08") ||
                      _aktuelleModelDaten.MySubString(1, 1).Equals("1") ||
                     _aktuelleModelDaten.EndsWith("StdQ") || _aktuelleModelDaten.EndsWith("Std-Q"))
            {
                return ZVTEnums.ZVTEcTerminal.Ingenico;
            }
            else if (true == _aktuelleModelDaten.Contains("Q80") ||
                       true == _aktuelleModelDaten.Contains("OPP") ||
                       true == _aktuelleModelDaten.Contains("S920") ||
                       true == _aktuelleModelDaten.Contains("S900") ||
                       true == _aktuelleModelDaten.Contains("S800"))
            {
                return ZVTEnums.ZVTEcTerminal.CCV;
            }
            else if (true == _aktuelleModelDaten.Contains("PR") ||
                        true == _aktuelleModelDaten.Contains("VX680W"))
            {
                return ZVTEnums.ZVTEcTerminal.Verifone;
            }
            else
            {
                // Any text matching none of the markers maps to Unbekannt.
                return ZVTEnums.ZVTEcTerminal.Unbekannt;
            }

        }

        // Byte Array für die Statusanfrage
        private byte[] BuildStatusByteArray(List<byte> logonList)
        {
            List<byte> _statusList = new List<byte>();
            _statusList.Add(0x05);
            _statusList.Add(0x01);
            _statusList.Add(0x03);
            _statusList.Add(logonList[0]);
            _statusList.Add(logonList[1]);
            _statusList.Add(logonList[2]);



            return _statusList.ToArray();
        }

        /// <summary>
        /// Registration body: password, config byte, the currency code bytes and the TLV
        /// container, in that order.
        /// </summary>
        internal class RegistrationDataBlock : BaseDatablock
        {
            /// <summary>
            /// Cast to one byte and placed right after the password.
            /// </summary>
            public ZVTConfigBytes ConfigByte { get; set; }
            public bool forceBlockprinting { get; set; }

            public RegistrationDataBlock(string password, ZVTConfigBytes configBytes, bool forceBlockprinting)
            {
                this.Password = password;
                this.ConfigByte = configBytes;
                this.forceBlockprinting = forceBlockprinting;
            }

            // Datenblock mit Password-Word gefüllt zurückgeben


            public override List<byte> GetDataBlock()
            {
                List<byte> result = new List<byte>();

                result.AddRange(ZVTHelper.processPassword(this.Password));
                result.Add((byte)this.ConfigByte);

                // The same two static bytes are sent in every registration.
                result.AddRange(CurrencyCodeByteArray);
                result.AddRange(GetTLVContainer());
                return result;
            }

            private static readonly byte[] CurrencyCodeByteArray = { 0x09, 0x78 };
            private static readonly byte[] ServiceByteArray = { 0x03, 0x78 };

            public override List<byte> GetTLVContainer()
            {
                List<byte> result = new List<byte>();

                // Füllen
                int PTNumber = 24;
                result.Add(0x06);
                result.Add(0x0d);
                result.Add(0x26);
                result.Add(0x04);
                result.Add(0x0a);

                result.Add(0x02);
                result.Add(0x06);

                if (forceBlockprinting == true)
                {
                    result.Add(0xD3);
                }
                else
                {
                    result.Add(0xD3);
                }
                //1f => 31
                result.Add(0x1f);
                result.Add(0x04);
                result.Add(0x01);


                result.Add(0xe0); // 224
                result.Add(0x12);
                result.Add(0x01);

                // PTNumber's decimal text is read back as hexadecimal: "24" parses to 36, so the
                // byte added is 0x24.
                result.Add((byte)Convert.ToUInt32(PTNumber.ToString(), 16));
                return result;
            }
        }
    }
}
