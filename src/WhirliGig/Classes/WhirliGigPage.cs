using System;
using Awaiter;
using ThemeChain;

namespace WhirliGig.Classes
{
    /// <summary>The page's start: shows the page's slides, in the editor in edit mode.</summary>
    [IgnoreNamespace]
    public class WhirliGigPage
    {
        public static void Start(Dictionary opt)
        {
            ThemeYoshi.CurrentPage = new YoshiPage { Admin = (bool)opt["Admin"] };
            GigShow gs = (bool)opt["Edit"] ? (GigShow)Script.Eval("new GigShowEdit()") : new GigShow();
            gs.Editing = (bool)opt["Edit"];
            new Await().AddAw(gs.InitializeAw, opt).AddAw(gs.LoadAw).Commit();
        }
    }
}
