using System;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using log4net.Appender;
using log4net.Config;
using Xunit;
using ZVT.Stubs;
using ZVT.Utility;

// ZVTHelper and SocketFactory keep static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZVT.Tests
{
    /// <summary>
    /// Starts the stand-in terminal on a free loopback port for each test and sets the library up
    /// against it, as a caller does; the log is kept to read what the library reported.
    /// </summary>
    public abstract class TerminalTest : IDisposable
    {
        protected const string Password = "000000";
        protected const string Tid = "52500038";
        protected readonly TerminalStandIn Terminal;
        private readonly MemoryAppender _log = new MemoryAppender();

        protected TerminalTest() : this(new TerminalStandIn(0, Password, Tid)) { }

        protected TerminalTest(TerminalStandIn terminal)
        {
            Terminal = terminal;
            ZVTSetup.SetupZVT("127.0.0.1", Terminal.Start(), true, null, 5000);
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(ZVTSetup).Assembly), _log);
        }

        protected bool Logged(string text) => _log.GetEvents().Any(e => e.RenderedMessage.Contains(text));

        /// <summary>Runs a step that would loop for ever if broken: it must end within ten seconds.</summary>
        public static void Finishes(Action step) => Assert.True(Task.Run(step).Wait(10000), "läuft endlos");

        public void Dispose() => Terminal.Stop();
    }
}
