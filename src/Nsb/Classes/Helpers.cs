using System;

namespace Nsb.Classes
{
    public class Helpers
    {
        /// <summary>The derived class gets the static members of the base class.</summary>
        public static bool StaticInheritClass(string derived, string baseName)
        {
            Script.Literal("Object.setPrototypeOf(window[{0}], window[{1}])", derived, baseName);
            return true;
        }
    }
}
