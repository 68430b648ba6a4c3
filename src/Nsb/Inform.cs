/*
 * Writes messages to the browser console; Error first replaces each {i} placeholder in the format
 * with the text of the i-th argument.
 */
using System;

namespace Nsb
{
    public class Inform
    {
        public static void Debug(string msg)
        {
            Script.Literal("console.debug({0})", msg);
        }
        public static void Error(string format, params object[] args)
        {
            int i = 0;
            foreach (object a in args) format = format.Replace("{" + i++ + "}", a.ToString());
            Script.Literal("console.error({0})", format);
        }
    }
}
