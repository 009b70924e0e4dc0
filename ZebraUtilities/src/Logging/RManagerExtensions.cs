/*
 * Adds RError, RWarning and RInfo calls to a Serilog logger. Every overload ends in Log, which
 * writes a Serilog event wrapping the message with owner and remedy, renders the message with its
 * arguments to plain text, copies the geometry, and gives a new RError to RErrorManager.Instance
 * with the matching layer: Errors, Warnings or Info. With no manager instance, only the Serilog
 * event is written.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Serilog;
using Serilog.Events;
using ZebraUtilities.RhinoExtensions;

namespace ZebraUtilities.Logging
{
    public static class RManagerExtensions
    {
        public static void RError(this ILogger logger, string owner, string message, string remedy, params object[] logParams)
        {
            // The typed null picks the full overload below instead of the single-geometry one.
            RError(logger, owner, message, remedy, (System.Exception)null, null, logParams);
        }

        public static void RError(this ILogger logger, string owner, string message, string remedy, GeometryBase geometry, params object[] logParams)
        {
            // A null geometry becomes a one-item list holding null, which Log later drops.
            RError(logger, owner, message, remedy, (System.Exception)null, new List<GeometryBase> { geometry }, logParams);
        }

        public static void RError(this ILogger logger, string owner, string message, string remedy, IEnumerable<GeometryBase> geometry, params object[] logParams)
        {
            RError(logger, owner, message, remedy, (System.Exception)null, geometry, logParams);
        }

        public static void RError(this ILogger logger, string owner, string message, string remedy, System.Exception e = null, IEnumerable<GeometryBase> geometry = null, params object[] logParams)
        {
            Log(logger, owner, message, remedy, e, geometry, logParams, LogEventLevel.Error, RErrorLevel.Error, ManagedLayers.Errors);
        }

        public static void RInfo(this ILogger logger, string owner, string message, string remedy)
        {
            // Passes a null geometry array, so Log gets neither geometry nor log arguments.
            RInfo(logger, owner, message, remedy, (GeometryBase[])null);
        }

        public static void RInfo(this ILogger logger, string owner, string message, string remedy, params object[] logParams)
        {
            Log(logger, owner, message, remedy, null, null, logParams, LogEventLevel.Information, RErrorLevel.Info, ManagedLayers.Info);
        }

        public static void RInfo(this ILogger logger, string owner, string message, string remedy, params GeometryBase[] geometry)
        {
            Log(logger, owner, message, remedy, null, geometry, null, LogEventLevel.Information, RErrorLevel.Info, ManagedLayers.Info);
        }


        public static void RWarning(this ILogger logger, string owner, string message, string remedy)
        {
            Log(logger, owner, message, remedy, null, null, null, LogEventLevel.Warning, RErrorLevel.Warning, ManagedLayers.Warnings);
        }

        public static void RWarning(this ILogger logger, string owner, string message, string remedy, params GeometryBase[] geometry)
        {
            Log(logger, owner, message, remedy, null, geometry, null, LogEventLevel.Warning, RErrorLevel.Warning, ManagedLayers.Warnings);
        }

        /// <summary>
        /// The only warning overload that takes both geometry and log arguments.
        /// </summary>
        public static void RWarning(this ILogger logger, string owner, string message, string remedy, GeometryBase geometry, params object[] logParams)
        {
            Log(logger, owner, message, remedy, null, new List<GeometryBase> { geometry }, logParams, LogEventLevel.Warning, RErrorLevel.Warning, ManagedLayers.Warnings);
        }

        private static void Log(ILogger logger, string owner, string message, string remedy, System.Exception e, IEnumerable<GeometryBase> geometry, object[] logParams, LogEventLevel level, RErrorLevel rErrorLevel, ManagedLayers layer)
        {
            // Positional Serilog arguments are the owner, then the caller's arguments, then the
            // remedy, matching the template order; two log arguments give [owner, a, b, remedy].
            object[] serilogArgs = new object[(logParams?.Length ?? 0) + 2];
            serilogArgs[0] = owner;
            if (logParams?.Length > 0)
            {
                logParams.CopyTo(serilogArgs, 1);
            }

            serilogArgs[serilogArgs.Length - 1] = remedy;

            // The message is spliced into the template, so its placeholders take the middle of serilogArgs;
            // the newline puts the remedy on its own line.
            string preformattedMessageTemplate = "[{Owner}]:" +
                                                 message +
                                                 "\n{Remedy}";

            // Log the message in its original form, with placeholders for logParams
            logger.Write(level, e, preformattedMessageTemplate, serilogArgs);

            // Render the value-filled template for the error manager, using
            // Serilog to hydrate the templated message.
            logger.BindMessageTemplate(message, logParams, out MessageTemplate template,
                out IEnumerable<LogEventProperty> boundProperties);

            // Only the caller's arguments are bound here, so owner and remedy stay out of the
            // rendered text; keys are placeholder names. A logger that cannot bind (a silent one,
            // or a null message) gives neither, and the message is kept as it is.
            Dictionary<string, LogEventPropertyValue> dictionary
                = boundProperties?.ToDictionary(prop => prop.Name, prop => prop.Value);

            // Substitutes values into the message, e.g. 'Found {Count} gaps' with 3 becomes 'Found
            // 3 gaps'.
            var renderedMessage = template?.Render(dictionary) ?? message;

            // Deep copy the geometry passed in
            var geometryCopies = geometry?
                .Select(g => g?.Duplicate())
                .Where(g => g != null)
                .ToList();

            // Null items and null duplicates are dropped before this; a null geometry argument
            // leaves geometryCopies null, which RError counts as no geometry.
            RErrorManager.Instance?.AddAndLinkGeometry(
                new RError(owner: owner, level: rErrorLevel, message: renderedMessage, geometry: geometryCopies,
                    remedy: remedy, e: e), layer);
        }
    }
}
