using System;

namespace Nsb.Classes
{
    public class Exceptions
    {
        public static string Format(string msg, string fn)
        {
            return msg + " in " + fn;
        }
        /// <summary>Names the function by the arguments it was called with.</summary>
        public static string Fn(object args)
        {
            return "a function called with " + Type.GetField(args, "length") + " arguments";
        }
    }
}
