using System;
using Brimeto.AuthAPI;
using Xunit;

namespace MiviMex.Tests
{
    // The tests that touch the machine (registry, AppData, the log) run one after the other; they log as their own app,
    // set up first as the add-in sets its logger up on start, and the log goes when they are done
    [CollectionDefinition("Machine")]
    public class MachineCollection : ICollectionFixture<TestRun>
    {
    }

    public class TestRun : IDisposable
    {
        public const string AppName = "MiviMex.Tests";

        public TestRun()
        {
            // The logger is set up once, before any test in the collection, so AppLogDir points at
            // this app's folder.
            NORRALINLoggerManager.SetupLogger(AppName);
        }

        public void Dispose()
        {
            // Shut down first so the log files are closed before their folder is deleted.
            NORRALINLoggerManager.Instance.Shutdown();
            Cleanup.Folder(NORRALINLoggerManager.AppLogDir);
        }
    }
}
