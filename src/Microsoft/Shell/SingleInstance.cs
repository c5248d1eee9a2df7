using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Shell
{
    /// <summary>
    /// The window messages that NativeMethods' message handlers take.
    /// </summary>
    internal enum WM
    {
    }

    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// Keeps one instance of the application per id: the first holds a mutex named by the id and
    /// listens on a named pipe; a later launch sends its arguments through the pipe and ends.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex singleInstanceMutex;
        private static NamedPipeServerStream pipeServer;
        private static string pipeName;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string applicationIdentifier = uniqueName + Environment.UserName;
            pipeName = applicationIdentifier + "Channel";

            bool firstInstance;
            singleInstanceMutex = new Mutex(true, applicationIdentifier, out firstInstance);

            if (firstInstance)
            {
                new Thread(Listen) { IsBackground = true }.Start();
            }
            else
            {
                SignalFirstInstance(NativeMethods.CommandLineToArgvW(Environment.CommandLine));
            }

            return firstInstance;
        }

        public static void Cleanup()
        {
            pipeServer?.Dispose();
            pipeServer = null;
            if (singleInstanceMutex != null)
            {
                singleInstanceMutex.ReleaseMutex();
                singleInstanceMutex.Dispose();
                singleInstanceMutex = null;
            }
        }

        private static void SignalFirstInstance(IList<string> args)
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
            {
                client.Connect(5000);
                using (var writer = new StreamWriter(client))
                {
                    foreach (var arg in args)
                    {
                        writer.WriteLine(arg);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the arguments of each later launch, one a line, and hands them to the application
        /// on its UI thread. Ends when Cleanup closes the pipe.
        /// </summary>
        private static void Listen()
        {
            try
            {
                while (true)
                {
                    using (pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.In))
                    {
                        pipeServer.WaitForConnection();
                        var args = new List<string>();
                        using (var reader = new StreamReader(pipeServer))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                args.Add(line);
                            }
                        }

                        var application = Application.Current;
                        application?.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                            ((TApplication)application).SignalExternalCommandLineArgs(args)));
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (IOException)
            {
            }
        }
    }
}
