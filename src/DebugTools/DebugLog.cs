/*
 * Writes a diagnostic line tagged with a timestamp and with the calling file, member and line,
 * which the compiler fills in through the caller-info attributes, to the console and appends it to
 * the program log file.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq.Expressions;

namespace ElreTec.DebugTools
{
	public static class DebugLog
	{
        static object fileLock = new object();
        static Model.Common.Files _files = new Model.Common.Files();

        public static void Log(string text,
                [CallerFilePath] string file = "",
                [CallerMemberName] string member = "",
                [CallerLineNumber] int line = 0)
        {
            var time   = DateTimeOffset.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff");
            var output = $"{time} -> {Path.GetFileName(file)}_{member}({line}): {text}";
            Console.WriteLine(output);

            // The static lock lets only one thread in the process append at a time, so lines from
            // concurrent callers do not collide on the file.
            lock (fileLock)
            {
                File.AppendAllText(_files.GetProgramLogFile(), output + "\r\n");
            }
        }
	}
}
