using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Microsoft.Shell
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// Window message identifiers, as NativeMethods.MessageHandler takes them.
    /// </summary>
    internal enum WM
    {
    }

    /// <summary>
    /// Keeps one instance of the application per user. The first holds a named mutex and listens
    /// on a named pipe; a later start sends its command line there, an argument a line, and ends.
    /// The first instance hands those arguments to SignalExternalCommandLineArgs on its UI thread.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex _mutex;

        public static bool InitializeAsFirstInstance(string unique)
        {
            string name = unique + Environment.UserName;
            bool firstInstance;
            _mutex = new Mutex(true, name, out firstInstance);
            if (firstInstance)
            {
                new Thread(Listen) { IsBackground = true }.Start(name);
            }
            else
            {
                SignalFirstInstance(name, NativeMethods.CommandLineToArgvW(Environment.CommandLine));
            }
            return firstInstance;
        }

        public static void Cleanup()
        {
            if (_mutex != null)
            {
                _mutex.ReleaseMutex();
                _mutex.Close();
                _mutex = null;
            }
        }

        private static void SignalFirstInstance(string pipeName, string[] args)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    pipe.Connect(3000);
                    using (var writer = new StreamWriter(pipe))
                    {
                        foreach (string arg in args)
                        {
                            writer.WriteLine(arg);
                        }
                    }
                }
            }
            catch (TimeoutException)
            {
                // The first instance is not listening yet; this start ends all the same.
            }
        }

        private static void Listen(object pipeName)
        {
            while (true)
            {
                var args = new List<string>();
                using (var pipe = new NamedPipeServerStream((string)pipeName, PipeDirection.In))
                {
                    pipe.WaitForConnection();
                    using (var reader = new StreamReader(pipe))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            args.Add(line);
                        }
                    }
                }

                var application = Application.Current as TApplication;
                if (application != null)
                {
                    application.Dispatcher.BeginInvoke(new Action(() => application.SignalExternalCommandLineArgs(args)));
                }
            }
        }
    }
}
