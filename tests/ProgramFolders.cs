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
        /// Sets the program's data folder (its DataDir user setting) to an absolute folder before
        /// any test touches the program: under Mono the default one is relative, which the database
        /// cannot open.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTestDataFolder()
        {
            string dir = Path.GetFullPath("data");
            Directory.CreateDirectory(dir);
            Type settingsType = typeof(ElreTec.Model.Common).Assembly.GetType("ElreTec.Properties.Settings");
            object settings = settingsType.GetProperty("Default").GetValue(null);
            settingsType.GetProperty("DataDir").SetValue(settings, dir + "\\");
        }
    }
}
