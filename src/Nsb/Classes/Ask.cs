using System.Html;
using Awaiter;

namespace Nsb.Classes
{
    public class Ask
    {
        /// <summary>Asks the user OK or Cancel; aw["result"] is true on OK.</summary>
        public void OkCancelAw(Await aw, string msg)
        {
            aw["result"] = Window.Confirm(msg);
            aw.Done();
        }
    }
}
