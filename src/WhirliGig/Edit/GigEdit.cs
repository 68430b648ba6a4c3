using jQueryApi;
using jQueryApi.UI;
using Nsb.Classes;

namespace WhirliGig.Classes
{
    /// <summary>A gig in edit mode: its element can be dragged.</summary>
    [IgnoreNamespace]
    public class GigEdit : Gig
    {
        public override void Draggable(Dictionary opt, jQueryEventHandler doneFn)
        {
            opt["stop"] = doneFn;
            Element.Plugin<jQueryUIObject>().Draggable(opt);
        }
    }
}
