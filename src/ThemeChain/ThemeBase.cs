namespace ThemeChain
{
    public class ThemeBase
    {
        /// <summary>Whether the page is active, so that its slide actions run.</summary>
        public static bool ActivePage;
        /// <summary>Whether the page is rendered for publishing.</summary>
        public static bool Publishing;
    }
}
