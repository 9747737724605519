using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declared here because net48 lacks it; the compiler runs the marked method when the test
    /// assembly loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Tests
{
    static class ProgramFolders
    {
        /// <summary>
        /// Sets the program's data folder and program folder (its DataDir and ProgramDataDir user
        /// settings) to folders beside the tests before any test touches the program, so that the
        /// tests share neither with the program nor with another test run on this machine.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTestDataFolder()
        {
            Type settingsType = typeof(ElreTec.Model.Common).Assembly.GetType("ElreTec.Properties.Settings");
            object settings = settingsType.GetProperty("Default").GetValue(null);
            foreach (var folder in new[] { Tuple.Create("DataDir", "data"), Tuple.Create("ProgramDataDir", "program") })
            {
                string dir = Path.GetFullPath(folder.Item2);
                Directory.CreateDirectory(dir);
                settingsType.GetProperty(folder.Item1).SetValue(settings, dir + "\\");
            }
        }
    }
}
