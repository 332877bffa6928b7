// The library's example: registers at the terminal, pays an amount and prints the result.
// dotnet run --project example/ZVTExample -- <ip> <port> <amount>
using System;
using ZVT.Commands;
using ZVT.Commands.APDU.Enums;
using ZVT.Utility;
using ZVT.ZVTEnums;

namespace ZVT.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // int.Parse throws on a port that is not a number, and a missing argument throws
            // before anything is sent.
            ZVTSetup.SetupZVT(args[0], int.Parse(args[1]), true);

            var register = new ZVTRegister("000000", ZVTConfigBytes.PaymentInputOnTerminalAndPrintByECR);
            register.Handle();
            Console.WriteLine("Anmeldung: " + register.RegistrationStatus);

            // The amount argument goes on as typed; the tests pass both 12,50 and 12.50.
            var payment = new ZVTAuthorization(args[2], ZVTEcTerminal.Unbekannt, ZVTPaymentType.Undefiniert);
            // Each status text that the terminal reports arrives as the event's PropertyName.
            payment.PropertyChanged += (sender, e) => Console.WriteLine("Terminal: " + e.PropertyName);
            payment.Handle();

            var result = payment.ResponseObject;
            Console.WriteLine("TransactionState: " + result.TransactionState);
            Console.WriteLine("TransactionCode: " + result.TransactionCode);
            Console.WriteLine("Betrag: " + result.Betrag);
            Console.WriteLine("CardName: " + result.CardName);
            Console.WriteLine("ReceiptNr: " + result.ReceiptNr);
            Console.WriteLine("Händlerbeleg:" + payment.ReceiptMerchant);
            Console.WriteLine("Kundenbeleg:" + payment.ReceiptCustomer);
        }
    }
}
