/*
 * Serilog logger extensions that send each message two ways: to Serilog with the owner and remedy
 * added to the template, and, when an RErrorManager instance exists, as an RError whose message is
 * rendered from the same template and arguments. The RError, RInfo and RWarning overloads only
 * choose the Serilog and RError levels and forward to Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Serilog.Events;

namespace EvteTro.Logging {
	public static class RErrorLoggingExtensions {
		public static void RError(this ILogger logger, string owner, string message, string remedy,
			params object[] logParams) { Log(logger, owner, message, remedy, null, logParams, LogEventLevel.Error, RErrorLevel.Error); }

		public static void RError(this ILogger logger, string owner, Exception e, string message, string remedy,
			params object[] logParams) { Log(logger, owner, message, remedy, e, logParams, LogEventLevel.Error, RErrorLevel.Error); }

		/// <summary>
		/// Passes null as the params array itself, which LogToSerilog treats as no arguments.
		/// </summary>
		public static void RInfo(this ILogger logger, string owner, string message) {
			RInfo(logger, owner, message, null, null);
		}

		public static void RInfo(this ILogger logger, string owner, string message, string remedy) {
			RInfo(logger, owner, message, remedy, null);
		}

		public static void RInfo(this ILogger logger, string owner, string message, string remedy,
			params object[] logParams) { Log(logger, owner, message, remedy, null, logParams, LogEventLevel.Information, RErrorLevel.Info); }

		public static void RWarning(this ILogger logger, string owner, string message, string remedy,
			params object[] logParams) { Log(logger, owner, message, remedy, null, logParams, LogEventLevel.Warning, RErrorLevel.Warning); }

		public static void RWarning(this ILogger logger, string owner, string message, string remedy) { Log(logger, owner, message, remedy, null, null, LogEventLevel.Warning, RErrorLevel.Warning); }

		public static void Log(ILogger logger, string owner, string message, string remedy, Exception e, object[] logParams, LogEventLevel level,
			RErrorLevel rErrorLevel) {
			LogToSerilog(logger, owner, message, remedy, e, logParams, level);
			// Serilog is written first, and the RError record is skipped without notice when no
			// manager Instance is set. The RError message holds the rendered text without the
			// owner prefix or the remedy suffix.
			RErrorManager.Instance?.LogMessageAndShowData(new RError(owner, rErrorLevel, RenderMessage(logger, message, logParams), remedy, e));
		}

		public static string RenderMessage(ILogger logger, string message, object[] logParams) {
			logger.BindMessageTemplate(message, logParams, out var template, out var boundProperties);

			// A logger that cannot bind (a silent one, or a null message) gives no template: keep the message.
			var properties = boundProperties?.ToDictionary(p => p.Name, p => p.Value);
			return template?.Render(properties) ?? message;
		}

		public static void LogToSerilog(ILogger logger, string owner, string message, string remedy, Exception e, object[] logParams,
			LogEventLevel level) {
			// A whitespace-only remedy counts as none, so neither its slot nor the {Remedy} hole
			// is added.
			var hasRemedy = !string.IsNullOrWhiteSpace(remedy);
			// Example: two logParams and a remedy give four slots, [owner, p0, p1, remedy],
			// matching the positional order of {Owner}, the message's own holes, then {Remedy}.
			var toLog = new object[(logParams?.Length ?? 0) + 1 + (hasRemedy ? 1 : 0)];
			toLog[0] = owner;
			if (logParams != null && logParams.Length != 0) logParams.CopyTo(toLog, 1);

			var logMessage = @"[{Owner}]: " + message;
			if (hasRemedy) {
				toLog[toLog.Length - 1] = remedy;
				logMessage += " => {Remedy}";
			}


			//Serilog can log any types that are configured in the seriolog.json destructor
			logger.Write(level, e, logMessage, toLog);
		}
	}
}
