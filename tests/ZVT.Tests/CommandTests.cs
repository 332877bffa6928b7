using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;
using ZVT.Commands;
using ZVT.Commands.APDU.Enums;
using ZVT.Stubs;
using ZVT.ZVTEnums;

namespace ZVT.Tests
{
    /// <summary>One test a job: each command's Handle() against the stand-in terminal.</summary>
    public class CommandTests : TerminalTest
    {
        /// <summary>
        /// Runs one payment with Handle() and hands back the command, whose ResponseObject and
        /// receipts the callers read right after.
        /// </summary>
        private static ZVTAuthorization Pay(string amount, ZVTPaymentType paymentType = ZVTPaymentType.Undefiniert)
        {
            var payment = new ZVTAuthorization(amount, ZVTEcTerminal.Unbekannt, paymentType);
            payment.Handle();
            return payment;
        }

        #region Anmeldung
        [Fact]
        public void Register_SucceedsAndWithStatusEnquiryKnowsTheTerminalType()
        {
            var register = new ZVTRegister(Password, ZVTConfigBytes.PaymentInputOnTerminalAndPrintByECR);
            register.Handle();
            Assert.True(register.RegistrationStatus);

            // ")" is the byte 29, the tag of the registration's completion.
            using var ccv = new TerminalStandIn(0, Password, Tid, "S920 (2.1)");
            ZVT.Utility.ZVTSetup.SetupZVT("127.0.0.1", ccv.Start(), true, null, 5000);
            var withStatus = new ZVTRegister(Password, ZVTConfigBytes.PaymentInputOnTerminalAndPrintByECR, true);
            Finishes(withStatus.Handle);
            Assert.True(withStatus.RegistrationStatus);
            Assert.Equal(ZVTEcTerminal.CCV, withStatus.TerminalTyp);
        }

        [Fact]
        public void Register_WithWrongPassword_LogsTheErrorAndStaysUnregistered()
        {
            var register = new ZVTRegister("123456", ZVTConfigBytes.PaymentInputOnTerminalAndPrintByECR);
            register.Handle();
            Assert.False(register.RegistrationStatus);
            Assert.True(Logged("83 ==> Funktion nicht möglich"));
        }
        #endregion

        #region Zahlung
        [Fact]
        public void Authorization_PaysAndReturnsTheCardDataTheStateTextAndBothReceipts()
        {
            var states = new List<string>();
            var payment = new ZVTAuthorization("12,50", ZVTEcTerminal.Unbekannt, ZVTPaymentType.Undefiniert);
            payment.PropertyChanged += (sender, e) => states.Add(e.PropertyName);
            payment.Handle();

            var result = payment.ResponseObject;
            Assert.True(result.TransactionState);
            Assert.Equal("00", result.TransactionCode);
            // Betrag is compared with 12.5 formatted in the current culture, so the expected text
            // follows the machine's decimal separator.
            Assert.Equal(12.5.ToString("0.##"), result.Betrag);
            Assert.Equal("girocard", result.CardName);
            Assert.Equal("12/28", result.Ablaufdatum);
            Assert.Equal("0001", result.ReceiptNr);
            Assert.Contains("Karte einstecken oder präsentieren", states);
            Assert.Contains("Händlerbeleg", payment.ReceiptMerchant.ToString());
            Assert.Contains("Kundenbeleg", payment.ReceiptCustomer.ToString());
            Assert.Contains("EUR 12,50", payment.ReceiptMerchant.ToString());
            Assert.Contains("EUR 12,50", payment.ReceiptCustomer.ToString());
        }

        [Fact]
        public void Authorization_SendsThePaymentType()
        {
            var payment = Pay("5.00", ZVTPaymentType.girocard);
            Assert.True(payment.ResponseObject.TransactionState);
            Assert.Equal("34", payment.ResponseObject.Zahlungsart);
        }

        [Fact]
        public void Authorization_WithTooLargeAnAmount_EndsInTheTerminalsError()
        {
            var payment = Pay("123456.00");
            Assert.False(payment.ResponseObject.TransactionState);
            Assert.True(Logged("9A ==> Kommunikationsfehler"));
        }

        [Fact]
        public void AuthorizationTestFailed_IsReversedByTheTillAndReportsTheAbort()
        {
            var payment = new ZVTAuthorizationTestFailed("12.50", ZVTEcTerminal.Unbekannt, ZVTPaymentType.Undefiniert);
            payment.Handle();
            Assert.False(payment.ResponseObject.TransactionState);
            // TransactionCode holds the code in lower-case hex, while StateInformation writes it
            // in upper case before its text.
            Assert.Equal("6c", payment.ResponseObject.TransactionCode);
            Assert.Equal("6C ==> Abbruch durch Timeout oder Taste", payment.StateInformation);
        }

        [Fact]
        public void GetLogText_AfterAPayment_NamesItsAmountAndTerminalId()
        {
            var text = Pay("12.50").ResponseObject.GetLogText();
            Assert.Contains("TransactionState: True", text);
            Assert.Contains("Betrag: " + 12.5.ToString("0.##"), text);
            Assert.Contains("Terminal-ID: " + Tid, text);
        }
        #endregion

        #region Storno und Gutschrift
        [Fact]
        public void Reversal_ReversesABookedPaymentAndRefusesAnUnknownReceipt()
        {
            var payment = Pay("12.50");
            int receiptNo = int.Parse(payment.ResponseObject.ReceiptNr);

            var reversal = new ZVTReversal("12.50", receiptNo, ZVTPaymentType.Undefiniert, Password, ZVTEcTerminal.Unbekannt);
            reversal.Handle();
            Assert.True(reversal.ResponseObject.TransactionState);
            Assert.Equal(payment.ResponseObject.ReceiptNr, reversal.ResponseObject.ReceiptNr);
            Assert.Contains("Storno", reversal.ReceiptCustomer.ToString());

            var unknown = new ZVTReversal("12.50", receiptNo + 1, ZVTPaymentType.Undefiniert, Password, ZVTEcTerminal.Unbekannt);
            unknown.Handle();
            Assert.False(unknown.ResponseObject.TransactionState);
            Assert.Equal("b5", unknown.ResponseObject.TransactionCode);
            Assert.StartsWith("B5 ==> Storno nicht möglich", unknown.StateInformation);
        }

        [Fact]
        public void Refund_BooksTheAmount()
        {
            // A refund takes the next receipt number and trace at once and adds 320 cents to the
            // refund totals.
            var refund = new ZVTRefund("3.20", Password);
            refund.Handle();
            Assert.True(refund.ResponseObject.TransactionState);
            Assert.Equal(3.2.ToString("0.##"), refund.ResponseObject.Betrag);
            Assert.Contains("Gutschrift", refund.ReceiptMerchant.ToString());
            Assert.Contains("EUR 3,20", refund.ReceiptCustomer.ToString());
        }
        #endregion

        #region Vorautorisierung
        [Fact]
        public void PreAuthorization_IsBookedOnceByItsReceiptNumberOrReversed()
        {
            var preAuthorization = new ZVTPreAuthorization("50.00", ZVTEcTerminal.Unbekannt, ZVTPaymentType.girocard);
            preAuthorization.Handle();
            Assert.True(preAuthorization.ResponseObject.TransactionState);
            Assert.Equal("34", preAuthorization.ResponseObject.Zahlungsart);
            int receiptNo = int.Parse(preAuthorization.ResponseObject.ReceiptNr);

            var book = new ZVTBookTotal("42.00", receiptNo, ZVTPaymentType.Undefiniert, Password, ZVTEcTerminal.Unbekannt);
            book.Handle();
            Assert.True(book.ResponseObject.TransactionState);
            Assert.Equal("42", book.ResponseObject.Betrag);
            Assert.Contains("EUR 42,00", book.ReceiptCustomer.ToString());

            // The reservation was removed by the first booking, so the same request now gets B7.
            var again = new ZVTBookTotal("42.00", receiptNo, ZVTPaymentType.Undefiniert, Password, ZVTEcTerminal.Unbekannt);
            again.Handle();
            Assert.False(again.ResponseObject.TransactionState);
            Assert.Equal("b7", again.ResponseObject.TransactionCode);

            var second = new ZVTPreAuthorization("20.00", ZVTEcTerminal.Unbekannt, ZVTPaymentType.Undefiniert);
            second.Handle();
            var reversal = new ZVTPreAuthorizationReversal("20.00", int.Parse(second.ResponseObject.ReceiptNr), ZVTPaymentType.Undefiniert, Password, ZVTEcTerminal.Unbekannt);
            reversal.Handle();
            Assert.True(reversal.ResponseObject.TransactionState);
            Assert.Equal(second.ResponseObject.ReceiptNr, reversal.ResponseObject.ReceiptNr);
        }
        #endregion

        #region Abschluss und Summen
        [Fact]
        public void EndOfDay_PrintsTheDaysTotalsAndStartsAgainFromZero()
        {
            // After these three calls, payments total 1250 + 750 = 2000 cents and one refund holds
            // 500 cents, so the net is 2000 - 0 - 500 = 1500, printed as EUR 15,00.
            Pay("12.50");
            Pay("7.50");
            new ZVTRefund("5.00", Password).Handle();

            var endOfDay = new ZVTEndOfDay(Password, ZVTEcTerminal.Unbekannt);
            endOfDay.Handle();
            var receipt = endOfDay.ReceiptMerchant.ToString();
            Assert.Contains("Tagesabschluss", receipt);
            Assert.Contains("Zahlungen: 2 EUR 20,00", receipt);
            Assert.Contains("Gutschriften: 1 EUR 5,00", receipt);
            Assert.Contains("Gesamt: EUR 15,00", receipt);

            // The end of day above replaced the totals with empty ones after printing, so this one
            // reports a net of 0.
            var next = new ZVTEndOfDay(Password, ZVTEcTerminal.Unbekannt);
            next.Handle();
            Assert.Contains("Gesamt: EUR 0,00", next.ReceiptMerchant.ToString());
        }

        [Fact]
        public void TurnoverTotals_ReportsTheTotalsAndKeepsThemForTheEndOfDay()
        {
            Pay("12.50");

            var turnover = new ZVTTurnoverTotals(Password, ZVTEcTerminal.Unbekannt);
            turnover.Handle();
            Assert.Contains("Umsatzsummen", turnover.ReceiptMerchant.ToString());
            Assert.Contains("Gesamt: EUR 12,50", turnover.ReceiptMerchant.ToString());
            // Betrag comes from the amount in the 04 0F packet, the net of 1250 cents; the
            // turnover report leaves the totals in place, so the end of day still counts the
            // payment.
            Assert.Equal(12.5.ToString("0.##"), turnover.ResponseObject.Betrag);

            var endOfDay = new ZVTEndOfDay(Password, ZVTEcTerminal.Unbekannt);
            endOfDay.Handle();
            Assert.Contains("Zahlungen: 1 EUR 12,50", endOfDay.ReceiptMerchant.ToString());
        }
        #endregion

        #region Druck
        [Fact]
        public void Diagnosis_ReturnsTheDiagnosisReceipt()
        {
            var diagnosis = new ZVTDiagnosis(ZVTDiagnosisType.ConfigurationDiagnosis);
            diagnosis.Handle();
            Assert.Contains("Konfigurationsdiagnose", diagnosis.ReceiptMerchant.ToString());
            Assert.Contains("Terminal-ID: " + Tid, diagnosis.ReceiptMerchant.ToString());
        }

        [Fact]
        public void RepeatReceipt_ReturnsACopyOfTheLastReceiptAndSendsNothingForAnUnknownAction()
        {
            Pay("12.50");

            var unknownAction = new ZVTRepeatReceipt(Password, 7);
            unknownAction.Handle();
            Assert.Equal("", unknownAction.ReceiptCustomer.ToString());

            var repeat = new ZVTRepeatReceipt(Password);
            repeat.Handle();
            Assert.Contains("Kopie", repeat.ReceiptCustomer.ToString());
            Assert.Contains("Kundenbeleg", repeat.ReceiptCustomer.ToString());
            Assert.Contains("EUR 12,50", repeat.ReceiptMerchant.ToString());
        }

        [Fact]
        public void PrintSystemConfig_ReturnsTheConfigurationReceipt()
        {
            var config = new ZVTPrintSystemConfig(Password);
            config.Handle();
            Assert.Contains("Systemkonfiguration", config.ReceiptMerchant.ToString());
            Assert.Contains("Terminal-ID: " + Tid, config.ReceiptMerchant.ToString());
        }

        [Fact]
        public void PrintEMVConfig_ReturnsTheCardItAccepts()
        {
            var config = new ZVTPrintEMVConfig(Password);
            config.Handle();
            Assert.Contains("EMV-Konfiguration", config.ReceiptMerchant.ToString());
            Assert.Contains("girocard (Typ 5)", config.ReceiptMerchant.ToString());
        }
        #endregion

        #region Anzeige und Abmeldung
        [Fact]
        public void DisplayText_ShowsTheLines()
        {
            var lines = new List<string> { "Bitte", "Karte einstecken oder vorhalten", "Bitte warten, die Verbindung wird aufgebaut ..." };
            new ZVTDisplayText(lines).Handle();
            Assert.Equal(lines, Terminal.LastDisplay);
        }

        [Fact]
        public void DisplayImage_ShowsASmallImageAndSendsNothingForAMissingFile()
        {
            // A 4 by 4 PNG with one red pixel stays within the 4 to 255 byte range checked below.
            var path = Path.Combine(Path.GetTempPath(), "zvt-test-image.png");
            using (var bitmap = new Bitmap(4, 4))
            {
                bitmap.SetPixel(1, 2, Color.Red);
                bitmap.Save(path, ImageFormat.Png);
            }

            var display = new ZVTDisplayImage(path);
            display.Handle();

            Assert.True(display.isSuccess);
            Assert.InRange(Terminal.LastImage.Length, 4, 255);
            using (var shown = new Bitmap(new MemoryStream(Terminal.LastImage)))
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(1, 2).ToArgb());

            var missing = new ZVTDisplayImage(Path.Combine(Path.GetTempPath(), "zvt-no-such-image.png"));
            missing.Handle();
            Assert.False(missing.isSuccess);
            Assert.True(Logged("Angegebene Datei konnte nicht gefunden werden!"));
        }

        [Fact]
        public void Logoff_IsAcknowledgedAndEndsInASocketErrorWhenTheTerminalHangsUp()
        {
            new ZVTLogoff().Handle();
            Assert.True(Logged("ZVTLogoff Funktion Erfolgreich"));

            // A bare listener on a free port takes the terminal's place: it accepts, reads the
            // first three bytes of the request and closes the connection when its using block
            // ends, so the library's wait for an answer ends in a SocketException.
            var hangsUp = new TcpListener(IPAddress.Loopback, 0);
            hangsUp.Start();
            ZVT.Utility.ZVTSetup.SetupZVT("127.0.0.1", ((IPEndPoint)hangsUp.LocalEndpoint).Port, true, null, 5000);
            var logoff = new ZVTLogoff();
            System.Threading.Tasks.Task.Run(() =>
            {
                using var client = hangsUp.AcceptTcpClient();
                client.GetStream().ReadExactly(new byte[3]);
            });
            Finishes(() => Assert.Throws<SocketException>(logoff.Handle));
            hangsUp.Stop();
        }
        #endregion
    }

    /// <summary>A terminal without TLV prints line by line (06 D1).</summary>
    public class LinePrintingTests : TerminalTest
    {
        public LinePrintingTests() : base(new TerminalStandIn(0, Password, Tid, noTlv: true)) { }

        [Fact]
        public void Authorization_PutsTheLinePrintsIntoMerchantAndCustomerReceipt()
        {
            var payment = new ZVTAuthorization("12.50", ZVTEcTerminal.Unbekannt, ZVTPaymentType.Undefiniert);
            payment.Handle();
            Assert.StartsWith("\nHändlerbeleg", payment.ReceiptMerchant.ToString());
            Assert.DoesNotContain("Kundenbeleg", payment.ReceiptMerchant.ToString());
            Assert.Contains("Kundenbeleg", payment.ReceiptCustomer.ToString());
            Assert.Contains("EUR 12,50", payment.ReceiptCustomer.ToString());
        }
    }
}
