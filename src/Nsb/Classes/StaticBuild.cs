using System;
using Awaiter;

namespace Nsb.Classes
{
    public class StaticBuild
    {
        /// <summary>Loads the scripts that libs names (comma separated), then goes on.</summary>
        public static void LoadLibsAw(Await awp, string libs)
        {
            Await aw = new Await();
            if (!String.IsNullOrEmpty(libs))
                foreach (string lib in libs.Split(","))
                    aw.LoadScript(lib.Trim());
            aw.Commit(awp);
        }
    }
}
