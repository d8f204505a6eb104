// Test helper: runs code in a temporary copy of the program's folder (the test output folder), in an
// AppDomain whose base directory is that copy, so DbHelper opens linelaberConfig.db there and its
// static connection is the copy's own.
using System;
using System.IO;
using System.Threading;

namespace DravaTro.Tests.SeviceLayer
{
    public sealed class ProgramFolderCopy : IDisposable
    {
        private readonly AppDomain _domain;

        public string Folder { get; }

        public ProgramFolderCopy()
        {
            EnoughPoolThreads();
            Folder = Path.Combine(Path.GetTempPath(), "dravatro-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Folder);
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                if (file.EndsWith(".dll") || file.EndsWith(".exe") || file.EndsWith(".config") || file.EndsWith(".db"))
                {
                    File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
                }
            }
            _domain = AppDomain.CreateDomain("ProgramFolderCopy", null, new AppDomainSetup { ApplicationBase = Folder });
        }

        /// <summary>
        /// The calls with a loading window run their request on a BackgroundWorker (a pool thread) and show the
        /// window (WPF, absent under Mono) when the reply takes over one second; Mono's HttpWebRequest waits for
        /// its reply on further pool threads. On a two-core machine the pool starts with two threads, and with
        /// those the earlier tests' listeners and workers hold, a request waits for the pool to grow past that
        /// second. The test process's pool (one for all its AppDomains) starts with enough threads.
        /// </summary>
        public static void EnoughPoolThreads()
        {
            int workers, ports;
            ThreadPool.GetMinThreads(out workers, out ports);
            ThreadPool.SetMinThreads(Math.Max(workers, 32), Math.Max(ports, 32));
        }

        public T Create<T>() where T : MarshalByRefObject
        {
            return (T)_domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        public void Dispose()
        {
            AppDomain.Unload(_domain);
            Directory.Delete(Folder, true);
        }
    }
}
