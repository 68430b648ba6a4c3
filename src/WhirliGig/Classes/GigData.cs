using Nsb.Classes;

namespace WhirliGig.Classes
{
    /// <summary>
    /// The saved data of one gig, the serialization format (JSON) of a gig.
    /// </summary>
    public sealed class GigData
    {
        /// <summary>
        /// to be inserted into gig.
        /// </summary>
        public Dictionary attributes;
        /// <summary>
        /// should gigs take height?
        /// </summary>
        public bool hasHeight;

        /// <summary>
        /// iid (string id) a unique ID used to select the gig.
        /// </summary>
        public string iid;
        /// <summary>
        /// Source of element-contents. Can be HTML, or a &lt;gigclass: Class.Name /&gt; string
        /// (see <see cref="Gig.ParseContent"/>).
        /// </summary>
        public string html;

        /// <summary>
        /// Selection expression given at construction.
        /// </summary>
        public string selecTo;

        /// <summary>
        /// In gig data tilt is an optional, degrees-of-rotation measure.
        /// </summary>
        public double tilt;

        /// <summary>
        /// The gig type; might be "back" for a background gig.
        /// </summary>
        public string type;

        /// <summary>
        /// The list type of the gig.
        /// </summary>
        public string listType;

        /// <summary>
        /// Whether the gig is floated.
        /// </summary>
        public bool floated;
        /// <summary>
        /// Whether the gig is embedded.
        /// </summary>
        public bool embedded;

        /// <summary>
        /// Whether the gig sizes itself.
        /// </summary>
        public bool autosize;

        /// <summary>
        /// Zero unless set; nothing in this class uses it.
        /// </summary>
        public int cornerRadius;

        public string groupId;

        /// <summary>
        /// Starts empty rather than null, like css below, so readers need no null check.
        /// </summary>
        public string classNames = "";

        public Dictionary css = new Dictionary();

        /// <summary>
        /// The id of the gig, a new unique id by default.
        /// </summary>
        public string id = Formulas.NewId;

        /// <summary>
        /// Offset information about [top] and [left] placement.
        /// </summary>
        public Pos off = new Pos();
        /// <summary>
        /// Position of the gig, as {left,top}.
        /// </summary>
        public Pos pos = new Pos();

        /// <summary>
        /// Dimension of gig, <see cref="Dimension.width"/>
        /// and <see cref="Dimension.height"/>.
        /// </summary>
        public Dimension dim = new Dimension();

        /// <summary>
        /// Only selecTo is set here. The field initializers give each instance its own css, off,
        /// pos and dim objects and a fresh id.
        /// </summary>
        public GigData(string showSelectTo)
        {
            selecTo = showSelectTo;
        }
    }
}
