using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MELTAZA.Tests
{
    /// <summary>
    /// A folder of COM port links, named to the stand-ins by COMPORTS_DIR while it exists
    /// </summary>
    sealed class PortFolder : IDisposable
    {
        [DllImport("libc")]
        static extern int symlink(string target, string link);

        [DllImport("libc")]
        static extern int mkfifo(string path, uint mode);

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "comports-" + Guid.NewGuid().ToString("N"));

        public PortFolder()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("COMPORTS_DIR", Folder);
        }

        /// <summary>
        /// Links comN to the target and gives the target's path
        /// </summary>
        public string Link(int number, string target)
        {
            Check(symlink(target, Path.Combine(Folder, "com" + number)));
            return target;
        }

        public string Fifo(string name)
        {
            string path = Path.Combine(Folder, name);
            Check(mkfifo(path, Convert.ToUInt32("600", 8)));
            return path;
        }

        static void Check(int result)
        {
            if (result != 0) throw new IOException("the port folder could not be made");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("COMPORTS_DIR", null);
            Directory.Delete(Folder, true);
        }
    }
}
