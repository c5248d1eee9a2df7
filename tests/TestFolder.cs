using System;
using System.IO;
using System.Threading;
using FileJugglerCore;
using Xunit;

// The engine keeps its configuration folder in one static setting, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileJuggler.Tests
{
    /// <summary>
    /// A temporary folder that is the configuration folder while a test runs, and is deleted after.
    /// </summary>
    public class TestFolder : IDisposable
    {
        public TestFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fj-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Configuration.ConfigurationPath = Combine("config");
        }

        public string Path { get; }

        public string Combine(params string[] parts)
        {
            return System.IO.Path.Combine(Path, System.IO.Path.Combine(parts));
        }

        /// <summary>
        /// Writes a file below the folder, creating its folders.
        /// </summary>
        public string File(string relativePath, string contents = "x")
        {
            string file = Combine(relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.WriteAllText(file, contents);
            return file;
        }

        /// <summary>
        /// Waits until the condition holds, for at most ten seconds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
