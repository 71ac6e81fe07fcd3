// Starts the game the way the host does, in a temporary GAME_DATA_DIR, and keeps what it printed.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class TestGame : IDisposable
    {
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        public readonly StringWriter Output = new StringWriter();
        public GameHost Host { get; private set; }

        public TestGame()
        {
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        }

        public TestGame Start(string scene = "MainMenu")
        {
            // The same seed for every test, so a run repeats itself.
            UnityEngine.Random.InitState(1);
            Host = GameHost.Start(Output, scene);
            return this;
        }

        /// <summary>Runs a host command; fails the test on an unknown command or PATH.</summary>
        public TestGame Do(string command)
        {
            Assert.True(Host.Run(command), command + " failed:\n" + Output);
            return this;
        }

        public string Show(string path = null)
        {
            int start = Output.GetStringBuilder().Length;
            Do(path == null ? "show" : "show " + path);
            return Output.ToString().Substring(start);
        }

        public GameObject Find(string path) { return GameHost.Resolve(path); }

        public void AssertNoExceptions()
        {
            Assert.True(Engine.Exceptions.Count == 0, "scripts threw:\n" + string.Join("\n", Engine.Exceptions));
        }

        public void Dispose()
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
