using jQueryApi;
using Nsb.Classes;

namespace WhirliGig.Classes
{
    /// <summary>
    /// Settings to be applied when gigs are to be shown on screen.
    /// </summary>
    public abstract class GigShowConfig
    {
        /// <summary>
        /// Hook for inner html of gig
        /// </summary>
        public string inner;
        /// <summary>
        /// Used for showing gig with rounded corners.
        /// </summary>
        public bool rounding;
        /// <summary>
        /// Whether css styling is used.
        /// </summary>
        public bool css;
        /// <summary>
        /// Whether double-click is handled.
        /// </summary>
        public bool doubleclick;
    }
}
