using System;
using Nsb.Classes;
using WhirliGig.Classes;

namespace ThemeChain
{
    public class ThemeYoshi
    {
        public const string CuratingKey = "Curating";
        public static YoshiPage CurrentPage;
        public static bool PageDone;
        public static string Email;
        public static string UserId;
        public static string CurrentLoadLibs;
        public static string CurrentBuildAction;
        public static readonly Dictionary DefaultPageCss = new Dictionary("background-color", "#FFF", "background-image", "none");

        /// <summary>The CSS url of the page's background image in the blob service.</summary>
        public static string BgImgUrl
        {
            get { return "url(" + Uri.Scripts("data/" + GigShow.Instance.PartitionKey + "/" + GigShow.Instance.BgImgName) + ")"; }
        }

        public static void ReloadPage()
        {
            Script.Literal("location.reload()");
        }
    }

    /// <summary>The page being shown; Admin: the page is active, and its slide actions run.</summary>
    public sealed class YoshiPage
    {
        public bool Admin;
    }
}
