/*
 * Writes a debug error message, prefixed with "Error: ", to standard error.
 */
using System;

namespace AppDebug
{
    /// <summary>
    /// デバッグ用のログ
    /// </summary>
    public static class Log
    {
        public static void Error(string message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
