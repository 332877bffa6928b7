using log4net;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using ZVT.Commands.APDU.Enums;

namespace ZVT.Utility
{
    /// <summary>
    /// Static entry point that stores terminal address, receive timeout and TLV mode process-wide;
    /// call SetupZVT before issuing any command, since every command connects to the endpoint
    /// stored here.
    /// </summary>
    public static class ZVTSetup
    {
        static readonly ILog log = LogManager.GetLogger("ZVTSetup");

        /// <summary>
        /// Setup for the Library
        /// </summary>
        /// <param name="ip">IP of PT</param>
        /// <param name="port">Port of PT</param>
        /// <param name="isTLV">Is PT TLV capable?</param>
        /// <param name="configurationFile">log4net configuration file</param>
        /// <param name="timeout">(optional) Defines the receive timeout in ms (default value = 50000)</param>
        public static void SetupZVT(string ip, int port, bool isTLV, FileInfo configurationFile = null, int timeout = 50000)
        {
            // IPAddress.Parse throws FormatException on a malformed string and
            // ArgumentNullException on null, before any setting is changed.
            SocketFactory._ipAddress = IPAddress.Parse(ip);
            SocketFactory._remoteEP = new IPEndPoint(SocketFactory._ipAddress, port);
            SocketFactory.timeout = timeout;
            IsTLV = isTLV;

            // With no file given, log4net is configured from a log4net.config placed beside this
            // assembly, not beside the calling executable.
            if (configurationFile != null)
            {
                log4net.Config.XmlConfigurator.Configure(configurationFile);
            }
            else
            {
                var fi = new FileInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "log4net.config"));
                log4net.Config.XmlConfigurator.Configure(fi);
            }

            log.Info("ZVT13/PlatinZVT Version 1.32h10");

        }

        /// <summary>
        /// Defines whether the library is used with TLV terminals or not
        /// </summary>
        public static bool IsTLV { get; set; }

        /// <summary>
        /// These byte arrays are public and settable, and every command sends the same instance;
        /// changing one changes what every later command sends.
        /// </summary>
        public static byte[] success { get; set; } = new byte[] { 0x80, 0x00, 0x00 };

        public static byte[] abort { get; set; } = new byte[] { 0x06, 0xB0, 0x00 };

        public static byte[] resetTimeout { get; set; } = new byte[] { 0x84, 0x9C, 0x00 };

        public static byte[] forceAutoReversal { get; set; } = new byte[] { 0x84, 0xFF, 0x00};

        /// <summary>
        /// Preset default vorlage Kunde.
        /// </summary>
        public static string[] KundenVorlage { get; set; } = new string[] { "K-U-N-D-E-N", "k-u-n-d-e-n", "kunden", "k u n d e n", "Kunden", "KUNDEN", "K U N D E N" };

        /// <summary>
        /// Preset default Vorlage Haendler.
        /// </summary>
        public static string[] HaendlerVorlage { get; set; } = new string[] { "H-Ä-N-D-L-E-R", "h-ä-n-d-l-e-r", "händler", "h ä n d l e r", "Händler", "HÄNDLER", "H Ä N D L E R" };
    }
}
