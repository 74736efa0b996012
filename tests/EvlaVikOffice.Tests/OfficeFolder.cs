using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EvlaVik.Office.Tests
{
    /// <summary>
    /// A fresh folder for the files one test writes.
    /// </summary>
    internal static class OfficeFolder
    {
        public static string New()
        {
            string folder = Path.Combine(Path.GetTempPath(), "EvlaVikOfficeTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
