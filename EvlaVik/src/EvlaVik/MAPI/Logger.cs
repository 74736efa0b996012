using System;
using System.IO;
using System.Reflection;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;

namespace EvlaVik.MAPI
{
    /// <summary>
    /// Implements a logger around the NLog package. Also the
    /// LogLevel is defined in MAPIHandler class and is set from incoming JSON
    /// </summary>
    internal sealed class Logger
    {
        /// <summary>
        /// Property to define logging level
        /// </summary>
        public int? LogLevel
        {
            get { return logLevel; }
            set { logLevel = value; }
        }
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Defaults to Info until Main applies the level read from the queue file.
        /// </summary>
        private int? logLevel = (int)MAPIHandler.LoggingLevel.Info;

        /// <summary>
        /// Path and file name of log file.  By default this is the assembly name with a .log extension in the temp folder
        /// </summary>
        public string LogFile { get; set; } = string.Format("{0}{1}.log", Path.GetTempPath(), Assembly.GetExecutingAssembly().GetName().Name);
        
        /// <summary>
        /// NLogger property
        /// </summary>
        public NLog.Logger NLogger { get; set; }

        /// <summary>
        /// Create instance of NLogger and define file target
        /// </summary>
        public Logger()
        {
            // Configure NLog
            LoggingConfiguration cfg = new();
            // The INIT prefix marks lines written before ReloadConfig swaps in the final layout
            // and file name.
            FileTarget target = new ("logFile")
			{
				FileName = LogFile,
				Layout = "${longdate}|${level:uppercase=true}|INIT:${message:withexception=true}",
				ArchiveFileName = string.Format("{0}{1}-{2}.log", Path.GetTempPath(), Assembly.GetExecutingAssembly().GetName().Name, DateTime.Today.ToString("yyyyMMdd")),
				ArchiveEvery = FileArchivePeriod.Day,
				MaxArchiveDays = 1
			};
            
            // Async file target
            AsyncTargetWrapper wrapFile = new ("logAsync", target);
            // Every level reaches the file; filtering by level happens in the wrapper methods
            // below through LogLevel.
            cfg.AddRuleForAllLevels(wrapFile);

            // Connect all loggers by default
            LogManager.Configuration = cfg;
            LogManager.AutoShutdown = true;
            LogManager.KeepVariablesOnReload = true;
        }

        /// <summary>
        /// Sets the log file name and archive rules
        /// </summary>
        public void ReloadConfig()
        {
            // Reconfigure file target
            FileTarget fileTarget = (FileTarget)LogManager.Configuration
                .FindTargetByName<AsyncTargetWrapper>("logAsync")
                .WrappedTarget;

			// The file name is only reapplied here, so changing LogFile has no effect until this
			// runs.
			fileTarget.FileName = LogFile;
			// Zero turns off age-based deletion of archives, unlike the one-day limit set while
			// starting up.
			fileTarget.MaxArchiveDays = 0;
			fileTarget.Layout = "${longdate}|${level:uppercase=true}|${message:withexception=true}";

			// Update loggers on configuration change
			LogManager.ReconfigExistingLoggers();
        }

        #region Log methods by level
        /// <summary>
        /// Method to log with Trace level
        /// </summary>
        /// <param name="message">Text to add as context</param>
        /// <param name="parameter">Additional information</param>
        public void Trace(string message, string parameter = "")
        {
            // A null LogLevel makes this comparison false, so nothing below Error is written.
            if (LogLevel <= (int)MAPIHandler.LoggingLevel.Trace)
            {
                logger.Trace(message, parameter);
            }
        }
        /// <summary>
        /// Method to log with Debug level
        /// </summary>
        /// <param name="message">Text to add as context</param>
        /// <param name="parameter">Additional information</param>
        public void Debug(string message, string parameter = "")
        {
			if (LogLevel <= (int)MAPIHandler.LoggingLevel.Debug)
            {
                logger.Debug(message, parameter);
            }
        }
        /// <summary>
        /// Method to log with Info level
        /// </summary>
        /// <param name="message">Text to add as context</param>
        /// <param name="parameter">Additional information</param>
        public void Info(string message, string parameter = "")
        {
	        if (LogLevel <= (int)MAPIHandler.LoggingLevel.Info)
	        {
		        logger.Info(message, parameter);
	        }
        }
        /// <summary>
        /// Method to log with Warn level
        /// </summary>
        /// <param name="message">Text to add as context</param>
        /// <param name="parameter">Additional information</param>
        public void Warn(string message, string parameter = "")
        {
			if (LogLevel <= (int)MAPIHandler.LoggingLevel.Warn)
	        {
	        	logger.Warn(message, parameter);
	        }
        }
        /// <summary>
        /// Method to log with Error level
        /// </summary>
        /// <param name="message">Text to add as context</param>
        /// <param name="parameter">Additional information</param>
        public void Error(string message, string parameter = "")
        {
            // error is always logged
            logger.Error(message, parameter);
        }
        
		/// <summary>
        /// Method to log with Fatal level
        /// </summary>
        /// <param name="ex">The mapi or other exception that halts process</param>
        /// <param name="message">Text to add as context</param>
        /// <param name="parameter">Additional information</param>
        public void Fatal(System.Exception ex, string message, string parameter = "")
        {
            // fatal is always logged
            logger.Fatal(ex, message, new object[] { parameter });
        }
        #endregion
        /// <summary>
        /// Stops logger and ends logging - called by MAPIHandler class (wrapping C# DLL)
        /// </summary>
        public static void Close()
        {
            // Flushes pending async writes before shutting down; without it the last lines can be
            // lost.
            LogManager.Shutdown();
        }
        /// <summary>
        /// Force the logger to save and close file
        /// </summary>
        public static void Flush()
        {
            LogManager.Flush();
        }
    }
}
