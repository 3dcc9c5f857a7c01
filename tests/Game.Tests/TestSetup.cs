using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in's frame loop is one static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class TestSetup
    {
        /// <summary>Each test run saves PlayerPrefs and data in a folder of its own.</summary>
        [ModuleInitializer]
        internal static void Init()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", folder);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
        }

        /// <summary>What the game logs while an action runs.</summary>
        internal static string LogOf(Action run)
        {
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try { run(); } finally { Console.SetOut(console); }
            return log.ToString();
        }
    }
}
