using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using jQueryApi;
using jQueryApi.UI;
using Canvas.Scripts.ImageRotate;
using Nsb.Classes;

namespace WhirliGig.Classes
{
    /// <summary>
    /// <p>
    /// A gig is a complex object which can contain anything, including other 
    /// gigs.
    /// Each gig has a unique <see cref="Id"/> for selection purposes, and an element, 
    /// and the <see cref="Content"/> that goes in the element.
    /// </p>
    /// <p>
    /// The user of this class must [after constructing an instance] add the element 
    /// to the DOM ([AppendTo]). 
    /// And, must be sure to use a Position, DIM, and CSS that correspond to what was 
    /// saved in the gig data. Because a Gig is such a simple 
    /// base class, typically there are sub-classes created that can model a gig-object.
    /// </p>
    /// </summary>
    [IgnoreNamespace]
    public class Gig : Actor
    {
        /// <summary>
        /// <p>The string Id which is assigned to each gig. 
        /// <seealso cref="Nsb.Classes.Formulas.NewId"/>.
        /// This is set at 'construction' i.e. by the constructor, when the instance 
        /// object is created, and is written to the element's id attribute.
        /// </p>
        /// </summary>
        public string Id;

        /// <summary>
        /// The main content-element. Can be jQueryObject of any kind of DOM element,
        /// such as an IMG or text.
        /// </summary>
        public jQueryObject Content;

        /// <summary>
        /// Create a Gig with a new unique id.
        /// </summary>
        public Gig(){
            // The element must exist before SetId, which writes the id attribute onto it.
            Element = jQuery.FromHtml("<div class='Gig'/>");
            SetId(Formulas.NewId);
        }

        /// <summary>
        /// Make the gig draggable (overridden by sub-classes)
        /// </summary>
        /// <param name="opt">jQuery drag-options</param>
        /// <param name="doneFn">User-supplied done function</param>
        public virtual void Draggable(Dictionary opt, jQueryEventHandler doneFn)
        {
        }

        /// <summary>
        /// Simple-minded
        /// </summary>
        /// <param name="sel">jQuery selector string, or preferrable, the 
        /// [jQueryObject] of the target  window itself!</param>
        /// <see cref="jQueryObject"/>
        [AlternateSignature]
        public extern Gig AppendTo(string sel);

        public Gig AppendTo(jQueryObject el)
        {
            Element.AppendTo(el);
            return this;
        }
        /// <summary>
        /// These setters ignore null or empty input, and all return this for chaining.
        /// </summary>
        public Gig AddClass(string cls)
        {
            if (!string.IsNullOrEmpty(cls)) Element.AddClass(cls);
            return this;
        }
        public Gig AddAttr(Dictionary attr)
        {
            if (attr != null && attr.Count > 0) Element.Attribute( attr );
            return this;
        }
        public Gig AddCss(Dictionary css)
        {
            if (css != null && css.Count > 0) Element.CSS(css);
            return this;
        }
        public Gig AddType(string type)
        {
            if (!string.IsNullOrEmpty(type))
                Element.Data("gigType", type);
            return this;
        }
        public Gig AddHasHeight(bool has)
        {
            // Stored as jQuery data rather than as an attribute, so false is kept too.
            Element.Data("gigHasHeight", has);
            return this;
        }
        /// <summary>
        /// Default padding: 8 on top and 16 on the left.
        /// </summary>
        public static readonly Dictionary<string, int> DeefCss = (Dictionary<string, int>)(object)new Dictionary("padding-top", 8, "padding-left", 16);

        private static readonly RegularExpression ExtractGigClassRx = new RegularExpression("<gigclass:\\s*(.*)\\s*/>", "g");

        private static readonly RegularExpression GigClassNameRx = new RegularExpression("^[A-Za-z_$][\\w$]*(\\.[A-Za-z_$][\\w$]*)*$");

        public Gig AddTilt(double deg)
        {
            Element.Data("gigTilt", deg);
            /* save in js-form until needed */
            Type.SetField(Element[0], "tilt", deg);
            // The tilt is kept twice: as jQuery data under gigTilt and as a plain tilt field on
            // the DOM element.
            Element.Plugin<IRot>().Rotate(new Dictionary("angle", deg));
            return this;
        }
        public Gig SetId(string id)
        {
            // A null id keeps the current Id but still rewrites the element's id attribute.
            Id = id ?? Id;
            Element.Attribute("id", Id);
            return this;
        }
        public Gig Pos(Dictionary how)
        {
            Element.Plugin<jQueryUIObject>().Position(how);
            return this;
        }
        [AlternateSignature]
        public extern Gig Dim(int width);
        public Gig Dim(int width, int height)
        {
            Element.Width(width);
            // The one-argument signature leaves height unchanged, because Arguments.Length is then
            // 1.
            if (Arguments.Length > 1) Element.Height(height);
            return this;
        }
        /// <summary>
        /// Make <see cref="Content"/> from an html string, placed first in the gig element.
        /// </summary>
        /// <param name="html">A string which is the inner html of a gig</param>
        public Gig FromHtml(string html)
        {
            // PrependTo puts the content before any children the gig element already has.
            Content = jQuery.FromHtml(html).PrependTo(Element);
            return this;
        }
        /// <summary>
        /// Make <see cref="Content"/> from an existing element, placed first in the gig element.
        /// </summary>
        /// <param name="el">An existing element which, properly re-located, 
        /// becomes the content of the gig.</param>
        public Gig FromElement(jQueryObject el)
        {
            Content = el;
            el.PrependTo(Element);
            // Only FromElement stores the gig on its element's data under "Gig"; FromHtml does
            // not.
            Element.Data("Gig",this);
            return this;
        }
        /// <summary>
        /// <p>
        /// Static method to make a jQuery-object from a string representation.
        /// </p>
        /// <p>
        /// The string can be an HTML fragment; or for customized gigs
        /// the string will be as follows:
        /// <code>
        /// &lt;gigclass: (the JS class-name) /&gt;
        /// </code>
        /// The named class is constructed and its Content() is returned.
        /// </p>
        /// </summary>
        /// <param name="txt">content of <see cref="GigData.html"/></param>
        public static jQueryObject ParseContent(string txt)
        {
            /* notice one RX-object with const semantics for all instances */
            Script.Literal("{0}.lastIndex = 0", ExtractGigClassRx);
            // The regex has the global flag and is shared by every call, so Exec resumes at
            // lastIndex. The reset above makes each call search from the start instead of from
            // where an earlier match ended.
            string[] c = ExtractGigClassRx.Exec(txt);
            // c is null when there is no gigclass tag. c[1] is the captured name, and it may carry
            // trailing spaces that the greedy group kept, hence the Trim.
            if (c != null && c.Length > 1){
                try {
                    string className = c[1].Trim();
                    // Only a dotted identifier path such as A.B_c passes, so the evaluated text is
                    // always "new " + name + "().Content()".
                    if (!GigClassNameRx.Test(className))
                        throw new Exception("Invalid gig class name: " + className);
                    return (jQueryObject)Script.Eval("new " + className + "().Content()");
                } catch (Exception e) {
                    // Any failure (bad name, unknown class, throwing constructor) becomes a div
                    // showing the error text, so callers always get a jQueryObject.
                    return jQuery.FromHtml("<div/>").Text(e.ToString());
                }
            }
            /* just return the content as html to be placed by Gig base-class */
            return jQuery.FromHtml(txt);
        }
    }
}
