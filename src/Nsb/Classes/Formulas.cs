using System;

namespace Nsb.Classes
{
    public class Formulas
    {
        private static int _count;

        /// <summary>A new unique id at each read.</summary>
        public static string NewId
        {
            get { return "G" + Script.Literal("Date.now().toString(36)") + "x" + ++_count; }
        }
    }
}
