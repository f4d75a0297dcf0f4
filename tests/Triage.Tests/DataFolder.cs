using System;
using System.IO;
using Xunit;

// HOME is process-wide and decides where the app keeps its data, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Triage.Tests
{
    /// <summary>
    /// Gives a test its own empty data folder: HOME points at it, and its Documents folder is
    /// where Environment.SpecialFolder.Personal, and so the database, lands.
    /// </summary>
    public static class DataFolder
    {
        public static string Fresh()
        {
            var home = Path.Combine(Path.GetTempPath(), "triage-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            return home;
        }
    }
}
