using jQueryApi;
using Awaiter;

namespace Nsb.Classes
{
    public class DomElement
    {
        public static void CancelEvent(jQueryEvent e)
        {
            e.PreventDefault();
            e.StopPropagation();
        }
        /// <summary>The chain goes on only when aw["result"] is the expected value.</summary>
        public static void RequireResultAw(Await aw, bool expected)
        {
            if ((bool)aw["result"] == expected) aw.Done();
            else Await.FinishAw(aw);
        }
    }
}
