/*
 * Sends log text to standard output through one static entry point.
 */
using System;

namespace ultramarinview
{
    class LocalLogger
    {
        public static void log(String logtext)
        {
            log2Console(logtext);
        }

        private static void log2Console(String logtext)
        {
            Console.WriteLine(logtext);
        }
    }
}
