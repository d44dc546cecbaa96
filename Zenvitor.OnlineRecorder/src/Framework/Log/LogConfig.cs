/*
 * Sets up log4net in code rather than from a config file: one pattern layout shared by a
 * size-rolling file appender and a console appender, both attached to the root logger. Configure
 * is meant to run once before logging starts, since each call adds another pair of appenders.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Zenvitor.OnlineRecorder.Framework.Log
{
    /// <summary>
    /// Sets up log4net for the program: a rolling log file in the "log" folder under the user's
    /// data folder (the folder the feedback collects logs from) and, for runs from a terminal,
    /// the console.
    /// </summary>
    public static class LogConfig
    {
        private const string Pattern = "%date [%thread] %-5level %logger - %message%newline%exception";

        public static string LogDirectory
        {
            get { return Path.Combine(AppConfig.UserAppDataPath, "log"); }
        }

        public static void Configure()
        {
            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(LogConfig).Assembly);
            var layout = new PatternLayout(Pattern);
            // Options take effect only after ActivateOptions, here and for each appender below.
            layout.ActivateOptions();

            // If the folder or file cannot be set up, the reason goes to standard error and
            // logging goes on with the console only.
            try
            {
                Directory.CreateDirectory(LogDirectory);
                // Rolls at 5 MB, keeping up to five older files beside OnlineRecorder.log, whose
                // name stays fixed; MinimalLock holds the file only while writing.
                var file = new RollingFileAppender
                {
                    File = Path.Combine(LogDirectory, "OnlineRecorder.log"),
                    AppendToFile = true,
                    RollingStyle = RollingFileAppender.RollingMode.Size,
                    MaxSizeRollBackups = 5,
                    MaximumFileSize = "5MB",
                    StaticLogFileName = true,
                    LockingModel = new FileAppender.MinimalLock(),
                    Layout = layout
                };
                file.ActivateOptions();
                hierarchy.Root.AddAppender(file);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Log file not available: " + ex.Message);
            }

            // The console takes warnings and errors only; the file gets Info and above through the
            // root level.
            var console = new ConsoleAppender { Layout = layout, Threshold = Level.Warn };
            console.ActivateOptions();
            hierarchy.Root.AddAppender(console);

            hierarchy.Root.Level = Level.Info;
            hierarchy.Configured = true;
        }
    }
}
