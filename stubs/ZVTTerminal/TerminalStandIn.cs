// Stand-in for a ZVT card payment terminal, a device that these machines lack. It is no rebuild
// of any vendor's terminal: it listens on 127.0.0.1, answers the library's requests as
// shared/terminal-standin.md specifies and computes every reply from the request and from what it
// has booked since it started. The tests start it in-process; Program.cs starts it from the shell.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZVT.Stubs
{
    public class TerminalStandIn : IDisposable
    {
        #region Karte im Terminal
        /// <summary>
        /// The card data is fixed here: every payment reports this girocard, PAN and expiry without
        /// any card being presented, unlike a real terminal, which takes them from the card the
        /// customer inserts or presents.
        /// </summary>
        private const byte CardType = 0x05;
        private const string CardName = "girocard";
        private const string Pan = "6725000000001234";
        private const string Expiry = "2812";
        #endregion

        #region Einstellungen und Zustand
        private readonly string _password;
        private readonly string _tid;
        private readonly string _version;
        private readonly bool _noTlv;
        private TcpListener _listener;
        private Thread _thread;
        private TcpClient _client;
        private Stream _stream;

        private int _receiptNo;
        private int _trace;
        private readonly Dictionary<int, Payment> _payments = new Dictionary<int, Payment>();
        private readonly Dictionary<int, long> _preAuthorizations = new Dictionary<int, long>();
        private Totals _totals = new Totals();
        private List<string>[] _lastReceipts;

        private class Payment { public long Amount; public bool Reversed; }
        private class Totals { public int Payments, Reversals, Refunds; public long PaymentSum, ReversalSum, RefundSum; }
        private class Fields { public long? Amount; public byte? PaymentType; public int? ReceiptNo; public byte[] Tlv; }

        public int Port { get; private set; }
        public List<string> LastDisplay { get; private set; } = new List<string>();
        public byte[] LastImage { get; private set; }
        #endregion

        public TerminalStandIn(int port = 20007, string password = "000000", string tid = "52500038", string version = "STANDIN 1.0", bool noTlv = false)
        {
            Port = port;
            _password = password;
            _tid = tid;
            _version = version;
            _noTlv = noTlv;
        }

        #region Start und Stopp
        /// <summary>Listens on 127.0.0.1 (port 0: a free one) and returns the port.</summary>
        public int Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
            return Port;
        }

        public void Stop()
        {
            _listener?.Stop();
            _client?.Close();
            _thread?.Join(2000);
        }

        public void Dispose() => Stop();

        private void Serve()
        {
            while (true)
            {
                try { _client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                try
                {
                    using (_client)
                    {
                        _stream = _client.GetStream();
                        byte[] request;
                        while ((request = ReadPacket()) != null)
                        {
                            if (request[0] == 0x80) continue; // Quittung ohne offene Anfrage
                            Console.WriteLine("Anfrage: " + Hex(request));
                            Handle(request[0], request[1], Data(request));
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Verbindung beendet: " + e.Message);
                }
            }
        }
        #endregion

        #region Rahmen
        /// <summary>Reads one packet exactly: class, instruction, length (FF lo hi) and data.</summary>
        private byte[] ReadPacket()
        {
            var head = ReadBytes(3);
            if (head == null) return null;
            int length = head[2];
            var packet = new List<byte>(head);
            if (length == 0xFF)
            {
                var extended = ReadBytes(2);
                if (extended == null) return null;
                packet.AddRange(extended);
                length = extended[0] | extended[1] << 8;
            }
            var data = ReadBytes(length);
            if (data == null) return null;
            packet.AddRange(data);
            return packet.ToArray();
        }

        private byte[] ReadBytes(int count)
        {
            var result = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = _stream.Read(result, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return result;
        }

        private static byte[] Data(byte[] packet) => packet.Skip(packet[2] == 0xFF ? 5 : 3).ToArray();

        private static byte[] Packet(byte cls, byte instr, IEnumerable<byte> data)
        {
            var d = data.ToArray();
            var packet = new List<byte> { cls, instr };
            if (d.Length < 0xFF) packet.Add((byte)d.Length);
            else packet.AddRange(new byte[] { 0xFF, (byte)d.Length, (byte)(d.Length >> 8) });
            packet.AddRange(d);
            return packet.ToArray();
        }

        private void Send(params byte[] packet) => _stream.Write(packet, 0, packet.Length);

        /// <summary>The first 80 00 00 of an exchange; the pause keeps the next packet out of its Receive.</summary>
        private void Acknowledge()
        {
            Send(0x80, 0x00, 0x00);
            Thread.Sleep(100);
        }

        /// <summary>Sends a packet and returns the library's answer to it (80 00 00 or 84 xx 00).</summary>
        private byte[] SendAndWait(params byte[] packet)
        {
            Send(packet);
            return ReadPacket() ?? throw new IOException("Kasse hat die Verbindung geschlossen");
        }
        #endregion

        #region Anfragen
        private void Handle(byte cls, byte instr, byte[] data)
        {
            int command = cls << 8 | instr;
            var passwordCommands = new[] { 0x0600, 0x0501, 0x0624, 0x0630, 0x0631, 0x0650, 0x0610, 0x0620, 0x0F11, 0x0F12 };
            var otherCommands = new[] { 0x0601, 0x0622, 0x0625, 0x0670, 0x06E0, 0x0F19, 0x0602 };
            bool withPassword = passwordCommands.Contains(command);
            if (!withPassword && !otherCommands.Contains(command) ||
                withPassword && (data.Length < 3 || Hex(data.Take(3)) != Hex(Bcd(_password))))
            {
                Send(0x84, 0x83, 0x00);
                return;
            }
            Fields fields = command == 0x06E0 || command == 0x0F19 ? new Fields() : ReadFields(data, withPassword ? 3 : 0);
            if (fields == null)
            {
                Send(0x84, 0x9A, 0x00);
                return;
            }

            switch (command)
            {
                case 0x0600: Register(); break;
                case 0x0501: StatusEnquiry(); break;
                case 0x0601:
                case 0x0622: Authorize(fields, command == 0x0622); break;
                case 0x0624: BookTotal(fields); break;
                case 0x0625: ReversePreAuthorization(fields); break;
                case 0x0630: Reverse(fields); break;
                case 0x0631: Refund(fields); break;
                case 0x0650:
                case 0x0610: ReportTotals(command == 0x0650); break;
                case 0x0670: Diagnose(fields); break;
                case 0x0620: RepeatReceipt(); break;
                case 0x0F11: PrintSystemConfig(); break;
                case 0x0F12: PrintEmvConfig(); break;
                case 0x06E0: DisplayText(data); break;
                case 0x0F19: DisplayImage(data); break;
                case 0x0602: Send(0x80, 0x00, 0x00); break;
            }
        }

        /// <summary>Reads the fields 04, 19, 87, 49 and 06 until an unknown tag; null when one is cut short.</summary>
        private static Fields ReadFields(byte[] data, int start)
        {
            var fields = new Fields();
            for (int i = start; i < data.Length;)
            {
                int tag = data[i], rest = data.Length - i - 1;
                int length = tag switch { 0x04 => 6, 0x19 => 1, 0x87 => 2, 0x49 => 2, 0x06 => rest > 0 ? data[i + 1] + 1 : 1, _ => -1 };
                if (length < 0) break;
                if (rest < length) return null;
                var value = data.Skip(i + 1).Take(length).ToArray();
                if (tag == 0x04) fields.Amount = long.Parse(Hex(value).Replace(" ", ""));
                if (tag == 0x19) fields.PaymentType = value[0];
                if (tag == 0x87) fields.ReceiptNo = int.Parse(Hex(value).Replace(" ", ""));
                if (tag == 0x06) fields.Tlv = value.Skip(1).ToArray();
                i += 1 + length;
            }
            return fields;
        }

        private void Register()
        {
            Acknowledge();
            SendAndWait(Packet(0x06, 0x0F, new byte[] { 0x19, 0x00, 0x29 }.Concat(Bcd(_tid)).Concat(new byte[] { 0x49, 0x09, 0x78 })));
        }

        private void StatusEnquiry()
        {
            var version = Encoding.ASCII.GetBytes(_version);
            var length = version.Length.ToString("000").Select(c => (byte)(0xF0 | c - '0'));
            Acknowledge();
            SendAndWait(Packet(0x06, 0x0F, length.Concat(version).Concat(new byte[] { 0x00 })));
        }

        /// <summary>
        /// Every amount is approved here once the till acknowledges the status information, with no
        /// card, PIN or host check, unlike a real terminal, which can decline a payment.
        /// </summary>
        private void Authorize(Fields fields, bool preAuthorization)
        {
            long amount = fields.Amount ?? 0;
            int receiptNo = _receiptNo + 1, trace = _trace + 1;
            Acknowledge();
            SendAndWait(0x04, 0xFF, 0x01, 0x0A);
            var answer = SendAndWait(StatusInformation(amount, receiptNo, trace, fields.PaymentType));
            if (answer[0] == 0x84 && answer[1] == 0xFF)
            {
                Console.WriteLine("Autostorno durch die Kasse, nichts gebucht");
                SendAndWait(0x04, 0xFF, 0x01, 0x05);
                SendAndWait(0x06, 0x1E, 0x01, 0x6C);
                return;
            }
            _receiptNo = receiptNo;
            _trace = trace;
            if (preAuthorization)
            {
                _preAuthorizations[receiptNo] = amount;
            }
            else
            {
                _payments[receiptNo] = new Payment { Amount = amount };
                _totals.Payments++;
                _totals.PaymentSum += amount;
            }
            PrintTransaction(preAuthorization ? "Vorautorisierung" : "Zahlung", amount, receiptNo, trace);
            SendAndWait(0x06, 0x0F, 0x00);
        }

        private void BookTotal(Fields fields)
        {
            if (fields.ReceiptNo == null || fields.Amount == null ||
                !_preAuthorizations.TryGetValue(fields.ReceiptNo.Value, out long reserved) || reserved < fields.Amount)
            {
                SendAndWait(0x06, 0x1E, 0x01, 0xB7);
                return;
            }
            int receiptNo = fields.ReceiptNo.Value;
            long amount = fields.Amount.Value;
            _preAuthorizations.Remove(receiptNo);
            _payments[receiptNo] = new Payment { Amount = amount };
            _totals.Payments++;
            _totals.PaymentSum += amount;
            FinishPreAuthorization("Buchung", amount, receiptNo);
        }

        private void ReversePreAuthorization(Fields fields)
        {
            if (fields.ReceiptNo == null || !_preAuthorizations.TryGetValue(fields.ReceiptNo.Value, out long reserved))
            {
                SendAndWait(0x06, 0x1E, 0x01, 0xB7);
                return;
            }
            _preAuthorizations.Remove(fields.ReceiptNo.Value);
            FinishPreAuthorization("Storno Vorautorisierung", reserved, fields.ReceiptNo.Value);
        }

        private void FinishPreAuthorization(string title, long amount, int receiptNo)
        {
            int trace = ++_trace;
            Acknowledge();
            var status = new List<byte> { 0x27, 0x00, 0x04 };
            status.AddRange(Bcd(amount, 6));
            status.Add(0x87);
            status.AddRange(Bcd(receiptNo, 2));
            status.Add(0x0B);
            status.AddRange(Bcd(trace, 3));
            status.Add(0x29);
            status.AddRange(Bcd(_tid));
            status.AddRange(new byte[] { 0x49, 0x09, 0x78 });
            SendAndWait(Packet(0x04, 0x0F, status));
            PrintTransaction(title, amount, receiptNo, trace);
            SendAndWait(0x06, 0x0F, 0x00);
        }

        private void Reverse(Fields fields)
        {
            byte error = 0;
            Payment payment = null;
            if (fields.ReceiptNo == null || !_payments.TryGetValue(fields.ReceiptNo.Value, out payment)) error = 0xB5;
            else if (payment.Reversed) error = 0xB4;
            else if (fields.Amount != null && fields.Amount != payment.Amount) error = 0x40;
            if (error != 0)
            {
                SendAndWait(0x06, 0x1E, 0x01, error);
                return;
            }
            int trace = ++_trace;
            payment.Reversed = true;
            _totals.Reversals++;
            _totals.ReversalSum += payment.Amount;
            Acknowledge();
            SendAndWait(StatusInformation(payment.Amount, fields.ReceiptNo.Value, trace, null));
            PrintTransaction("Storno", payment.Amount, fields.ReceiptNo.Value, trace);
            SendAndWait(0x06, 0x0F, 0x00);
        }

        private void Refund(Fields fields)
        {
            long amount = fields.Amount ?? 0;
            int receiptNo = ++_receiptNo, trace = ++_trace;
            _totals.Refunds++;
            _totals.RefundSum += amount;
            Acknowledge();
            SendAndWait(StatusInformation(amount, receiptNo, trace, fields.PaymentType));
            PrintTransaction("Gutschrift", amount, receiptNo, trace);
            SendAndWait(0x06, 0x0F, 0x00);
        }

        /// <summary>End of day (settles and clears the totals) or turnover totals (keeps them).</summary>
        private void ReportTotals(bool endOfDay)
        {
            long net = _totals.PaymentSum - _totals.ReversalSum - _totals.RefundSum;
            Acknowledge();
            SendAndWait(0x04, 0xFF, 0x01, 0x0E);
            Print(3, new List<string>
            {
                endOfDay ? "Tagesabschluss" : "Umsatzsummen",
                "Terminal-ID: " + _tid,
                "Zahlungen: " + _totals.Payments + " " + Euro(_totals.PaymentSum),
                "Stornos: " + _totals.Reversals + " " + Euro(_totals.ReversalSum),
                "Gutschriften: " + _totals.Refunds + " " + Euro(_totals.RefundSum),
                "Gesamt: " + Euro(net)
            });
            SendAndWait(Packet(0x04, 0x0F, new byte[] { 0x27, 0x00, 0x04 }.Concat(Bcd(Math.Abs(net), 6))));
            SendAndWait(0x06, 0x0F, 0x00);
            if (endOfDay) _totals = new Totals();
        }

        /// <summary>
        /// Only a receipt naming the diagnosis type is printed; no line, configuration or host
        /// check runs here, unlike a real terminal, which performs the diagnosis it prints.
        /// </summary>
        private void Diagnose(Fields fields)
        {
            var names = new[] { "Leitungsdiagnose", "Erweiterte Diagnose", "Konfigurationsdiagnose", "EMV-Diagnose", "EP2-Konfiguration" };
            int type = fields.Tlv != null && fields.Tlv.Length >= 3 && fields.Tlv[0] == 0x1B ? fields.Tlv[2] : 0;
            Acknowledge();
            Print(3, new List<string> { "Diagnose", type >= 1 && type <= 5 ? names[type - 1] : "Diagnose " + type, "Terminal-ID: " + _tid });
            SendAndWait(0x06, 0x0F, 0x00);
        }

        private void RepeatReceipt()
        {
            Acknowledge();
            if (_lastReceipts == null)
            {
                SendAndWait(0x04, 0x0F, 0x02, 0x27, 0xFB);
                SendAndWait(0x06, 0x1E, 0x01, 0xFB);
                return;
            }
            var receipts = _lastReceipts;
            Print(1, new[] { "*** Kopie ***" }.Concat(receipts[0]).ToList());
            Print(2, new[] { "*** Kopie ***" }.Concat(receipts[1]).ToList());
            SendAndWait(0x04, 0x0F, 0x02, 0x27, 0x00);
            SendAndWait(0x06, 0x0F, 0x00);
        }

        private void PrintSystemConfig()
        {
            Acknowledge();
            Print(3, new List<string> { "Systemkonfiguration", "Terminal-ID: " + _tid, "Version: " + _version, "Port: " + Port, "Druck: " + (_noTlv ? "Zeilen" : "TLV") });
            SendAndWait(0x06, 0x0F, 0x00);
        }

        /// <summary>
        /// The EMV receipt names only the one fixed card type, unlike a real terminal, which prints
        /// its EMV configuration.
        /// </summary>
        private void PrintEmvConfig()
        {
            Acknowledge();
            Print(3, new List<string> { "EMV-Konfiguration", "Karte: " + CardName + " (Typ " + CardType + ")" });
            SendAndWait(0x06, 0x0F, 0x00);
        }

        /// <summary>Lines F1..F8, each with the length as F&lt;tens&gt; F&lt;units&gt;, up to the trailer F9.</summary>
        private void DisplayText(byte[] data)
        {
            var lines = new List<string>();
            for (int i = 0; i + 2 < data.Length && data[i] >= 0xF1 && data[i] <= 0xF8;)
            {
                int length = (data[i + 1] & 0x0F) * 10 + (data[i + 2] & 0x0F);
                lines.Add(Encoding.ASCII.GetString(data, i + 3, Math.Min(length, data.Length - i - 3)));
                i += 3 + length;
            }
            // The lines go only to LastDisplay and the console, unlike a real terminal, which
            // shows them on its screen.
            LastDisplay = lines;
            lines.ForEach(l => Console.WriteLine("Anzeige: " + l));
            Send(0x80, 0x00, 0x00);
        }

        /// <summary>The image is what follows DD 82 &lt;len hi&gt; &lt;len lo&gt;.</summary>
        private void DisplayImage(byte[] data)
        {
            int i = 0;
            while (i + 3 < data.Length && !(data[i] == 0xDD && data[i + 1] == 0x82)) i++;
            int length = i + 3 < data.Length ? data[i + 2] << 8 | data[i + 3] : 0;
            var image = data.Skip(i + 4).Take(length).ToArray();
            string format = image.Length < 4 ? "unbekannt"
                : image[0] == 0x89 && image[1] == 0x50 && image[2] == 0x4E && image[3] == 0x47 ? "PNG"
                : image[0] == 0xFF && image[1] == 0xD8 ? "JPEG"
                : image[0] == 'G' && image[1] == 'I' && image[2] == 'F' ? "GIF"
                : image[0] == 'B' && image[1] == 'M' ? "BMP" : "unbekannt";
            // The image is only kept in LastImage and reported on the console, unlike a real
            // terminal, which shows it on its display.
            LastImage = image;
            Console.WriteLine("Bild: " + format + ", " + image.Length + " Bytes");
            Send(0x80, 0x00, 0x00);
        }
        #endregion

        #region Statusinformation und Belege
        private byte[] StatusInformation(long amount, int receiptNo, int trace, byte? paymentType)
        {
            var now = DateTime.Now;
            var status = new List<byte> { 0x27, 0x00, 0x04 };
            status.AddRange(Bcd(amount, 6));
            status.Add(0x0B);
            status.AddRange(Bcd(trace, 3));
            status.Add(0x0C);
            status.AddRange(Bcd(now.ToString("HHmmss")));
            status.Add(0x0D);
            status.AddRange(Bcd(now.ToString("MMdd")));
            status.Add(0x0E);
            status.AddRange(Bcd(Expiry));
            if (paymentType != null) status.AddRange(new byte[] { 0x19, paymentType.Value });
            status.AddRange(new byte[] { 0x22, 0xF0, 0xF8 });
            status.AddRange(Bcd(Pan));
            status.Add(0x29);
            status.AddRange(Bcd(_tid));
            status.AddRange(new byte[] { 0x49, 0x09, 0x78, 0x87 });
            status.AddRange(Bcd(receiptNo, 2));
            status.AddRange(new byte[] { 0x8A, CardType });
            return Packet(0x04, 0x0F, status);
        }

        private void PrintTransaction(string title, long amount, int receiptNo, int trace)
        {
            var body = new List<string>
            {
                title,
                "Terminal-ID: " + _tid,
                "Datum: " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"),
                "Beleg-Nr.: " + receiptNo.ToString("0000"),
                "Trace-Nr.: " + trace.ToString("000000"),
                "Karte: " + CardName + " ****" + Pan.Substring(12),
                Euro(amount),
                title + " erfolgt"
            };
            _lastReceipts = new[] { new[] { "Händlerbeleg" }.Concat(body).ToList(), new[] { "Kundenbeleg" }.Concat(body).ToList() };
            Print(1, _lastReceipts[0]);
            Print(2, _lastReceipts[1]);
        }

        /// <summary>One block print (06 D3) per receipt, or line prints (06 D1) with --no-tlv.</summary>
        private void Print(int receiptType, List<string> lines)
        {
            lines.ForEach(l => Console.WriteLine("Druck: " + l));
            if (_noTlv)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    byte attribute = (byte)(receiptType == 2 && i == 0 ? 0x81 : 0x00);
                    SendAndWait(Packet(0x06, 0xD1, new[] { attribute }.Concat(CodePage(lines[i]))));
                }
                return;
            }
            var tlv = new List<byte> { 0x1F, 0x07, 0x01, (byte)receiptType };
            foreach (var line in lines)
            {
                var text = CodePage(line);
                tlv.Add(0x07);
                tlv.Add((byte)text.Length);
                tlv.AddRange(text);
            }
            var block = new List<byte> { 0x06, 0x82, (byte)(tlv.Count >> 8), (byte)tlv.Count };
            block.AddRange(tlv);
            var packet = new List<byte> { 0x06, 0xD3, 0xFF, (byte)block.Count, (byte)(block.Count >> 8) };
            packet.AddRange(block);
            SendAndWait(packet.ToArray());
        }

        private static byte[] CodePage(string text)
        {
            const string special = "ÄÖÜäöüß";
            var codes = new byte[] { 0x8E, 0x99, 0x9A, 0x84, 0x94, 0x81, 0xE1 };
            return text.Select(c => special.IndexOf(c) >= 0 ? codes[special.IndexOf(c)] : (byte)c).ToArray();
        }

        private static string Euro(long cents) => "EUR " + (cents < 0 ? "-" : "") + Math.Abs(cents) / 100 + "," + (Math.Abs(cents) % 100).ToString("00");
        #endregion

        #region BCD und Hex
        private static byte[] Bcd(long value, int bytes) => Bcd(value.ToString().PadLeft(bytes * 2, '0'));

        private static byte[] Bcd(string digits)
        {
            if (digits.Length % 2 != 0) digits = "0" + digits;
            return Enumerable.Range(0, digits.Length / 2).Select(i => Convert.ToByte(digits.Substring(i * 2, 2), 16)).ToArray();
        }

        private static string Hex(IEnumerable<byte> bytes) => string.Join(" ", bytes.Select(b => b.ToString("X2")));
        #endregion
    }
}
