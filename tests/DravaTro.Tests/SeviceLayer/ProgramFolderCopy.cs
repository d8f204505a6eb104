// Test helper: runs code in a temporary copy of the program's folder (the test output folder), in an
// AppDomain whose base directory is that copy, so DbHelper opens linelaberConfig.db there and its
// static connection is the copy's own.
using System;
using System.IO;

namespace DravaTro.Tests.SeviceLayer
{
    public sealed class ProgramFolderCopy : IDisposable
    {
        private readonly AppDomain _domain;

        public string Folder { get; }

        public ProgramFolderCopy()
        {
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
