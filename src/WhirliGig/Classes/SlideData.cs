using System.Collections.Generic;
using Nsb.Classes;

namespace WhirliGig.Classes
{
    /// <summary>
    /// The saved data of one slide of a slideshow.
    /// </summary>
    public sealed class SlideData
    {
        /// <summary>
        /// The slide-number: the first slide is #1, second is #2, and so on.
        /// </summary>
        public int slide;

        /// <summary>
        /// The style of the slide, as css-text.
        /// </summary>
        public string style;
        /// <summary>
        /// Whether or not the slide has a background image (i.e. gig with type=back).
        /// </summary>
        public bool hasBackground;
        /// <summary>
        /// The gigs of the slide, by key.
        /// </summary>
        public Dictionary<string, GigData> gigs;

        /// <summary>
        /// Function to run when the slide is built. 
        /// </summary>
        public string build;

        /// <summary>
        /// Function to run when the slide is loaded. 
        /// </summary>
        public string load;

        /// <summary>
        /// Size gap between embed and content. 
        /// </summary>
        public int embedGap;
        /// <summary>
        /// The time (in milliseconds) the slide is shown in autorun mode.
        /// </summary>
        public int interval = 5000;
        /// <summary>
        /// Css settings for the slide.
        /// </summary>
        public Dictionary css = new Dictionary();
    }
}
