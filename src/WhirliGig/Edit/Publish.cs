using System;
using jQueryApi;
using Awaiter;
using Nsb.Classes;
using ThemeChain;

namespace WhirliGig.Classes
{
    /// <summary>Stores the page as rendered for publishing as its published copy (row key + ".html") in the blob service.</summary>
    [IgnoreNamespace]
    public class Publish
    {
        public static void PublishThisPage()
        {
            PublishPage(GigShow.Instance.Slide);
        }

        public static void PublishPage(int nxt)
        {
            GigShow gs = GigShow.Instance;
            ThemeBase.Publishing = true;
            new Await().
                AddAw(gs.RestoreSlideAw, nxt).
                AddDl(aw => FileBlobBase.StoreBlobStringAw(aw, gs.PartitionKey, gs.RowKey + ".html",
                    (string)Type.GetField(jQuery.Select(gs.PageCssTo)[0], "outerHTML"))).
                Commit();
        }
    }
}
