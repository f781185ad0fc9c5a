/*
 * Formats one log line from level, program, user id and text, appends a space and the exception
 * message when an exception is given, and writes it with Trace.WriteLine. A null program leaves
 * empty brackets.
 */
using System;
using System.Diagnostics;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Schreibt Logeinträge über System.Diagnostics.Trace.
    /// </summary>
    public static class LogSchreiber
    {
        public static void SchreibeLogEintrag(LogLevel logLevel, string text, short userId, string programm = null, Exception ausnahme = null)
        {
            Trace.WriteLine(string.Format("{0} [{1}] Benutzer {2}: {3}{4}", logLevel, programm, userId, text,
                                          ausnahme == null ? string.Empty : " " + ausnahme.Message));
        }
    }
}
