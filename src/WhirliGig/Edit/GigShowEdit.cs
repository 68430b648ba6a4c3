/*
 * Gives the editor its slide menu, gig dragging and saving. PageMenu rebuilds the controls: a
 * slide picker when _hasSelect is set, then six buttons wired to the base class's slide handlers.
 * After each drop, the new position and offset are copied into the current slide's data, and the
 * whole slide list is stored as JSON through SaveAllAw, which also keeps that JSON in LastSaved.
 */
using System;
using System.Serialization;
using jQueryApi;
using Awaiter;
using Nsb.Classes;
using ThemeChain;

namespace WhirliGig.Classes
{
    /// <summary>The show in edit mode: draws the page menu, saves the page and makes the gigs draggable.</summary>
    [IgnoreNamespace]
    public class GigShowEdit : GigShow, IGigShowEdit
    {
        private string _undoContent;
        private int _undoSlide;

        public Dictionary Configure(GigData gd, Gig gg)
        {
            return gd.css;
        }

        public void SaveAllAw(Await awp)
        {
            LastSaved = Json.Stringify(Slides);
            FileBlobBase.StoreBlobStringAw(awp, PartitionKey, RowKey, LastSaved);
        }

        public Gig NewGigEdit(GigShow gse)
        {
            return new GigEdit();
        }

        public void PageMenu()
        {
            // The controls are emptied first, so calling PageMenu again replaces the menu instead
            // of adding a second one.
            SlideControls.Empty();
            if (_hasSelect)
            {
                jQueryObject sel = jQuery.FromHtml("<select/>").On("change", ChangeSlideEv).AppendTo(SlideControls);
                int n = 0;
                // Option values are zero-based slide indexes while their text is one-based, so the
                // third slide shows 3 and has the value 2; this is why the next line can select
                // the current slide by its index.
                foreach (SlideData s in Slides)
                    jQuery.FromHtml("<option/>").Text((n + 1).ToString()).Attribute("value", (n++).ToString()).AppendTo(sel);
                sel.Value(Slide.ToString());
            }
            MenuButton(ThemeWhirliGig.AddSlideTitle, AddSlideEv);
            MenuButton(ThemeWhirliGig.PrevSlideTitle, PrevSlideEv);
            MenuButton(ThemeWhirliGig.NextSlideTitle, NextSlideEv);
            MenuButton(ThemeWhirliGig.RemSlideTitle, RemSlideEv);
            MenuButton("Play", PlaySlidesEv);
            MenuButton("Stop", StopSlidesEv);
        }

        private void MenuButton(string title, jQueryEventHandler fn)
        {
            jQuery.FromHtml("<button/>").Attribute("title", title).Text(title).On("click", fn).AppendTo(SlideControls);
        }

        /// <summary>On the drop, the gig's data takes its new place and the page is saved.</summary>
        public void MakeDraggable(Gig gg)
        {
            gg.Draggable(new Dictionary(), e =>
            {
                GigData gd = CurrentSlide.gigs[gg.Id];
                jQueryPosition p = gg.Element.GetPosition(), o = gg.Element.GetOffset();
                gd.pos.Left = p.Left;
                gd.pos.Top = p.Top;
                gd.off.Left = o.Left;
                gd.off.Top = o.Top;
                // AsyncAw has no steps and no parent, so the Done that follows the post's answer
                // runs nothing more.
                SaveAllAw(Await.AsyncAw);
            });
        }

        public void UndoStart(string content, int slide)
        {
            _undoContent = content;
            _undoSlide = slide;
        }

        public void AutoSize(GigData gd)
        {
            jQueryObject el = GigElById(gd.id);
            gd.dim.width = el.GetWidth();
            gd.dim.height = el.GetHeight();
        }
    }
}
