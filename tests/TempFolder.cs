using System;
using System.IO;

namespace TrayPanels.Tests
{
    /// <summary>
    /// A folder of its own for each test, deleted after it.
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        protected readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        protected TempFolder()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }
    }
}
