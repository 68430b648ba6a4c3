/*
 * Loads, shows and steps through a slide show of absolutely positioned page items. InitializeAw
 * reads keys and target selectors from an options dictionary and must run before LoadAw. LoadAw
 * fetches a JSON blob of slides, parses and normalizes it, then draws slide 0. RestoreSlideAw
 * clears the target, applies the slide's page CSS, then chains a library load, one
 * InjectIntoPageAw per item, a height fix and the slide's build script. The navigation handlers
 * pick a new Slide index, sharing the _playTmr interval handle, and redraw through RestoreSlideAw.
 * When an editor is attached, items are built editable and draggable through IGigShowEdit.
 */
using System;
using System.Collections.Generic;
using System.Html;
using System.Runtime.CompilerServices;
using System.Serialization;
using jQueryApi;
using Awaiter;
using Nsb;
using Nsb.Classes;
using ThemeChain;
using Yoshi.Classes;
using Uri = Nsb.Classes.Uri;

 namespace WhirliGig.Classes
{
  [IgnoreNamespace]
  public class GigShow : PkgBase
  {
    /// <summary>
    /// Milliseconds for the fade-out in NextSlide; the redraw waits the same time, so it starts
    /// once the fade has finished.
    /// </summary>
    const int SlideFade = 200;
    public bool Curating;
    public bool Editing;
    public IGigShowEdit Editor;
    protected string LastSaved;
    public string PageCssTo;
    public static string PageSelectTo;
    public static jQueryObject PageSelectToEl;
    public string PartitionKey;
    public string RowKey;
    public int DefaultInterval = 5000;
    /// <summary>
    /// Indexes Slides with Slide directly, so Slide must lie in 0..Count-1 before any read;
    /// RestoreSlideAw assigns Slide before touching CurrentSlide.
    /// </summary>
    public SlideData CurrentSlide {get{ return Slides[Slide]; }}
    public int Slide;
    public List<SlideData> Slides = new List<SlideData>();
    public jQueryObject SlideControls;
    protected bool _hasSelect;
    protected Dictionary _opts;
    public static GigShow Instance;
    /// <summary>
    /// Autoplay interval handle. 0 means not playing: RestoreClosure then builds editable items,
    /// and StopSlidesEv skips its redraw.
    /// </summary>
    protected int _playTmr;

    /// <summary>
    /// Per item type: the inner element selector, whether that inner element gets rounded corners,
    /// and whether it takes the item's CSS and size. MapCss reads inner, rounding and css.
    /// </summary>
    public static readonly Dictionary<string,GigShowConfig> CssMap =
      (Dictionary<string,GigShowConfig>)(object)new Dictionary(
        "Button",new Dictionary(
          "inner","button",
          "rounding",false,
          "css",true,
          "doubleclick",true),
        "TextBox",new Dictionary(
          "inner","input[type=text]",
          "rounding",true,
          "css",true,
          "doubleclick",true),
        "TextArea",new Dictionary(
          "inner","textarea",
          "rounding",true,
          "css",true,
          "doubleclick",true),
        "TextItem",new Dictionary(
          "inner",".GigC",
          "rounding",true,
          "css",false,
          "doubleclick",true),
        "DropImage",new Dictionary(
          "inner","img",
          "rounding",true,
          "css",false,
          "doubleclick",false)
      );

    /// <summary>
    /// Adds '#' when it is missing, so "abc" and "#abc" select the same element, searched only
    /// under PageSelectToEl.
    /// </summary>
    public static jQueryObject GigElById(string id)
    {
      return jQuery.Select(id.Substr(0,1)=="#"?id:"#"+id,PageSelectToEl);
    }

    public static jQueryObject GigElBySelect(string sel)
    {
      return jQuery.Select(sel,PageSelectToEl);
    }

    public string BgImgName {get { return "background.jpg"; }}

    /// <summary>
    /// Casts each option directly, so the keys, selectors and SlideControls are expected in opt;
    /// awp continues once the stylesheet has loaded. Editor is set only if Editing was already
    /// true, and then this instance must itself implement IGigShowEdit.
    /// </summary>
    public void InitializeAw(Await awp,Dictionary opt)
    {
      Instance = this;
      _opts = opt;
      PartitionKey = (string)opt["PartitionKey"];
      RowKey = (string)opt["RowKey"];
      PageSelectTo = (string)opt["PageSelectTo"];
      PageSelectToEl = jQuery.Select(PageSelectTo);
      PageCssTo = (string)opt["PageCssTo"];
      SlideControls = (jQueryObject)opt["SlideControls"];
      _hasSelect = Script.Value((bool)opt["HasSelect"],false);
      ThemeBase.ActivePage = ThemeYoshi.CurrentPage.Admin;
      new Await().
        LoadCss(Uri.Scripts("Css/WhirliGig.css")).Commit(awp);
      if(Editing)Editor = (IGigShowEdit)this;
    }

    /// <summary>
    /// Loads the editing script first, then calls its Publish.PublishPage with nxt. The names are
    /// preserved so page script can call these methods.
    /// </summary>
    [PreserveName]
    [PreserveCase]
    public static void PublishPagePx(int nxt)
    {
      new Await().
        LoadScript(Uri.Scripts("Scripts/WhirliGigEdit.js")).
        AddDx(c=>Script.Literal("Publish.PublishPage({0})",nxt)).
        Commit();
    }

    [PreserveName]
    [PreserveCase]
    public static void PublishThisPagePx()
    {
      new Await().
        LoadScript(Uri.Scripts("Scripts/WhirliGigEdit.js")).
        AddDx(c=>Script.Literal("Publish.PublishThisPage()")).
        Commit();
    }

    public virtual void Destroy()
    {
      Window.ClearInterval(_playTmr);
    }

    public void RedrawPageGear()
    {
      if(Editor != null)Editor.PageMenu();
    }


    /// <summary>
    /// Waits until the PageSelectTo element exists, then fetches the slides blob by PartitionKey
    /// and RowKey. HandleDl covers a failed fetch and AddDl a successful one.
    /// </summary>
    public void LoadAw(Await awp)
    {
      ThemeYoshi.PageDone = false;
      new Await().
        WaitDx(()=>jQuery.Select(PageSelectTo).Length > 0).
        AddAw(FileBlobBase.RetrieveBlobStringAw,PartitionKey,RowKey).
      HandleDl(
        "Blob Load Error",aw=>{
          // A failed load still draws one blank slide so the page stays usable. A non-inactive
          // failure with the message "invalid credentials" raises the AskCredentials document
          // event.
          Slides = new List<SlideData>();
          Slides.Add(BlankSlide());
          RedrawPageGear();
          new Await().
            AddAw(RestoreSlideAw,0).
            AddDx(c=>Await.FinishAw(aw)).
            Commit();
          ThemeYoshi.PageDone = true;
          var d = (PkgResult)aw["Data"];
          if(!d.result && !d.inactive && d.msg=="invalid credentials")
          {
            Inform.Debug("Asking for credentials");
            jQuery.Document.Trigger("AskCredentials");
          }
        }).
        // no error, load the html structure into GigSlides
      AddDl(aw=>{
        PageSelectToEl = jQuery.Select(PageSelectTo);
        PageSelectToEl.AddClass("Slides");
        var em = (string)Type.GetField(aw["Data"],"email");
        if(!String.IsNullOrEmpty(em))
        {
          ThemeYoshi.Email = em;
          ThemeYoshi.UserId = 
            (string)Type.GetField(aw["Data"],"userid");
        }

        // Seeds the editor's undo history with the raw JSON before parsing, and keeps the raw text
        // in LastSaved.
        LastSaved = (string)aw["result"];
        if(Editor!=null)Editor.UndoStart(LastSaved,Slide);
        Slides = (List<SlideData>)Json.Parse(LastSaved);
        foreach(var s in Slides)
        {
          Normalize(s);
        }
        RedrawPageGear();
        // Admin pages drop editing after parsing, so the first draw below builds plain items.
        if(ThemeYoshi.CurrentPage.Admin)
        {
          Editing = false;
          Editor = null;
        }
        // Passes this step's own await, so the chain resumes only when slide 0 has been drawn.
        RestoreSlideAw(aw,0);
      }).
      // in all cases, reveal the GigSlides. either bg or fade
      AddDx(c=>{
        if(ThemeBase.Publishing)jQuery.Select(PageCssTo).Show();
        else jQuery.Select(PageCssTo).FadeIn(300);
      }).
      // slides are set up, fix window bg
      AddFn(FixBodyBg).
      AddDx(c=>ThemeYoshi.PageDone = true).
    Commit(awp);
    }

    public static SlideData BlankSlide()
    {
      return new SlideData
        {
          gigs = new Dictionary<string, GigData>(),
          css = ThemeYoshi.DefaultPageCss
        };
    }

    /// <summary>
    /// Redraws one slide from scratch: the target is emptied and every head style tag removed
    /// before the slide's own style is added. A slide without gigs only updates the minimum page
    /// height.
    /// </summary>
    public void RestoreSlideAw(Await awp,int slide)
    {
      Slide = slide;
      PageSelectToEl.Empty();
      jQuery.Select("head style").Remove();
      if(!String.IsNullOrEmpty(CurrentSlide.style))
        jQuery.FromHtml("<style/>").Append(CurrentSlide.style).
          AppendTo("head");

      if(CurrentSlide.gigs != null)
      {
        // handle old values of 0 below
        var interval = CurrentSlide.interval;
        // Example: an undefined, 0 or 500 interval becomes DefaultInterval (5000), while 1500
        // stays 1500. The result is written back into the slide.
        CurrentSlide.interval = 
          Type.GetScriptType(interval) == "undefined" || interval < 1000 ? DefaultInterval : interval;

        if(!String.IsNullOrEmpty(PageCssTo))
        {
          // Works on a copy, so adding background-image leaves the stored slide CSS unchanged.
          Dictionary css = (Dictionary) jQuery.Extend(
            new Dictionary(), CurrentSlide.css);
          if(CurrentSlide.hasBackground)
            css["background-image"] = ThemeYoshi.BgImgUrl;
          jQuery.Select(PageCssTo).CSS(css);
          SetBackgroundColor((string)css["background-color"]);
        }

        if(Editor != null && !ThemeYoshi.CurrentPage.Admin)
        {
          jQuery.Select("#PageContent").AddClass("PageEdge");
        }
        // Order matters: libraries load before items are injected, and the height fix and build
        // script run only after every item has been placed.
        var chain = new Await();
        chain.AddAw(LoadActionAw);
        foreach(KeyValuePair<string,GigData> kv in CurrentSlide.gigs)
        {
          RestoreClosure(chain, kv.Value);
        }
        chain.AddFn(SetMinPageHeight);
        chain.AddFn(BuildAction);
        chain.Commit(awp);
      }
      else SetMinPageHeight();
    }

    public void FixBodyBg()
    {
      // make the inner body height equal the outer window height
      jQuery.FromObject(Document.Body).
        Height(jQuery.Document.GetHeight());
    }

    public void SetBackgroundColor(string c)
    {
      // clear all background colors down the page
      jQuery.Select(PageCssTo).CSS("background-color","");
      jQuery.Select("html").CSS(new Dictionary(
        "background-color",""));
      jQuery.FromObject(Document.Body).CSS(new Dictionary(
        "background-color",""));

      // findout the partial color handling of this browsers background rendering
      if(Css.IsPartialColor(c))
      {
        var x = Css.GetColor(jQuery.Select("html").GetCSS("background-color"));
        if(x.red != 255 || x.green != 255 || x.blue != 255)
        {
        // just set the html design as white backup
        // page is blank so thers no transparent stuff to worry about here.
          jQuery.Select("html").CSS(new Dictionary(
            "background-color","#FFF"));
        }
      }
      // sets the background color of the body if and only if this background
      // can actually handle partial alpha colors. otherwise html#fff and body 
      // is rendered transparent. if partial, body covers white, html has no 
      // affect.
      jQuery.FromObject(Document.Body).CSS(new Dictionary(
        "background-color",c));

      // resetting background might change height so correct height of body
      FixBodyBg();
    }
    /// <summary>
    /// The editable-or-plain choice is made when the step runs, not when it is queued. Editable
    /// Gigs are used only while editing and not autoplaying.
    /// </summary>
    void RestoreClosure(Await awp,GigData gd)
    {
      awp.AddDl(
        aw=>InjectIntoPageAw(
          aw,gd,
          Editing && _playTmr==0?Editor.NewGigEdit(this):new Gig()));
    }

    /// <summary>
    /// Turns a missing css into an empty dictionary, and a missing floated or embedded flag into
    /// false, so later reads need no null checks.
    /// </summary>
    static void FixGd(GigData gd)
    {
      gd.css = gd.css ?? new Dictionary();
      gd.floated = Script.IsValue(gd.floated) && gd.floated;
      gd.embedded = Script.IsValue(gd.embedded) && gd.embedded;
    }

    /// <summary>
    /// Stores gd in the current slide under its id first, so a duplicate id replaces the earlier
    /// entry. It throws if gd.selecTo matches nothing. Otherwise it queues the build, then returns
    /// gg before the element is built.
    /// </summary>
    public Gig InjectIntoPageAw(Await awp,GigData gd,Gig gg)
    {
      gg.SetId(gd.id);
      FixGd(gd);
      CurrentSlide.gigs[gd.id] = gd;

      var where = jQuery.Select(gd.selecTo);
      if(where.Length != 0)
      {
        Await c;
        c = new Await().AddDx(aa=>{
          gg.
            FromElement(Gig.ParseContent(gd.html)).
            AddClass(gd.classNames).
            AddAttr(gd.attributes).
            AddType(gd.type).
            AddHasHeight(gd.hasHeight);
          if(!String.IsNullOrEmpty(gd.iid))
            gg.Element.Find(".GigC").Attribute("id",gd.iid);
          gg.AppendTo(where);
          gg.Element.CSS(new Dictionary(
            "position","absolute",
            "top",gd.pos.Top,
            "left",gd.pos.Left,
            "width",gd.dim.width
            ));
          if(gd.hasHeight)
            gg.Element.CSS(new Dictionary("height",gd.dim.height));

          var si = gd.css;
          // The editor can supply a style dictionary other than gd.css.
          if(Editor != null)si = Editor.Configure(gd,gg);
          MapCss(gd,gg.Element,si);
          gg.AddTilt(gd.tilt);
        });
        if(Editor != null)
          c = c.AddDx(ab=>Editor.MakeDraggable(gg));
        c.Commit(awp);
      }
      else
      {
        throw new Exception(
          Exceptions.Format(
            "Missing Dom Element",Exceptions.Fn(
              Script.Literal("arguments"))));
      }
      return gg;
    }

    /// <summary>
    /// Example: a TextBox with border-radius 8 and border width 2 gets radius 6 on its inner input.
    /// The inner width is dim.width minus horizontal padding plus 4. With no map entry, or no inner
    /// element found, the CSS goes on the outer element.
    /// </summary>
    public static void MapCss(GigData gd,jQueryObject el,Dictionary css)
    {
      var gc = CssMap[gd.type];
      if(gc == null)
      {
        el.CSS(css);
      }
      else
      {
        var ib = jQuery.Select(gc.inner,el);
        if(ib.Length > 0)
        {
          // A missing border-radius counts as 0, and the radius after subtracting the border width
          // is floored at 0.
          var cr = Number.ParseInt(
            (gd.css["border-radius"] ?? 0).ToString());
          var cw = Css.BorderWidth(gd.css);
          cr = (int)Math.Max(cr-cw,0);
          if(gc.rounding)
            ib.CSS(new Dictionary(
              "-moz-border-radius",cr,
              "-webkit-border-radius",cr,
              "border-radius",cr
            ));
          if(gc.css)
          {
            var pd = Css.PaddingHorz(gd.css)+(cw*2);
            var pv = Css.PaddingVert(gd.css)+(cw*2);
            ib.CSS(css);
            ib.CSS(new Dictionary(
              "width",gd.dim.width - pd,
              "height",gd.dim.height - pv));
          }
          else el.CSS(css);
        }
        else
        {
          el.CSS(css);
        }
      }
    }

    /// <summary>
    /// Skips library loading while publishing or on an inactive page, finishing awp at once so the
    /// slide chain continues.
    /// </summary>
    public void LoadActionAw(Await awp)
    {
      if(ThemeBase.Publishing || !ThemeBase.ActivePage)
      {
        awp.Done();
        return;
      }
      ThemeYoshi.CurrentLoadLibs = CurrentSlide.load;
      StaticBuild.LoadLibsAw(awp,CurrentSlide.load);
    }

    /// <summary>
    /// Captures the slide now, so a later slide change cannot alter which build runs. The build is
    /// evaluated after 1 ms and its errors are logged. A session PageAction is removed before it is
    /// evaluated, so it runs once.
    /// </summary>
    public void BuildAction()
    {
      var sd = CurrentSlide;
      ThemeYoshi.CurrentBuildAction = sd.build;
      Window.SetTimeout(()=>
        {
          if(sd.build != null && 
            !ThemeBase.Publishing && ThemeBase.ActivePage)
            try
            {
              Script.Eval(sd.build+"()");
            }
            catch(Exception e)
            {
              Inform.Error("Slide build error: {0}",e);
            }
          var pgAction = (string)Storage.GetSession("PageAction");
          if(!String.IsNullOrEmpty(pgAction))
          {
            Storage.RemoveSession("PageAction");
            Window.SetTimeout(()=>Script.Eval(pgAction),13);
          }
        },1);
    }

    public void ChangeSlideEv(jQueryEvent e)
    {
      Window.ClearInterval(_playTmr);
      _playTmr = 0;
      // _playTmr is already 0, so StopSlidesEv below only redraws the page menu, not the slide.
      RestoreSlideAw(Await.AsyncAw,Number.ParseInt(
        jQuery.FromElement(e.Target).GetValue()));
      StopSlidesEv(e);
    }

    /// <summary>
    /// Autoplay tick: fades the items out, then shows the next slide, wrapping from the last slide
    /// to 0, and syncs the select control.
    /// </summary>
    public void NextSlide()
    {
      PageSelectToEl.Children().FadeOut(SlideFade);
      new Await().Sleep(SlideFade).AddDx(c=>{
        RestoreSlideAw(Await.AsyncAw,
          Slide+1>=Slides.Count?0:Slide+1);
        jQuery.Select("select",SlideControls).Value(Slide.ToString());
      }).Commit();

    }

    public void NextSlideEv(jQueryEvent e)
    {
      Window.ClearInterval(_playTmr);
      _playTmr = 0;
      // Example with 3 slides: from 2 this wraps to 0.
      RestoreSlideAw(Await.AsyncAw,
        Slide+1>=Slides.Count?0:Slide+1);
      jQuery.Select("select",SlideControls).Value(Slide.ToString());
      StopSlidesEv(e);
      DomElement.CancelEvent(e);
    }

    public void PrevSlideEv(jQueryEvent e)
    {
      Window.ClearInterval(_playTmr);
      _playTmr = 0;
      // Example with 3 slides: from 0 this wraps to 2.
      RestoreSlideAw(Await.AsyncAw,
        Slide-1<0?Slides.Count-1:Slide-1);
      jQuery.Select("select",SlideControls).Value(Slide.ToString());
      StopSlidesEv(e);
      DomElement.CancelEvent(e);
    }

    /// <summary>
    /// Appends a slide at index Count, makes it current, draws it, then saves every slide through
    /// the editor interface, which this instance must implement.
    /// </summary>
    public void AddSlideEv(jQueryEvent e)
    {
      StopSlidesEv(e);
      new Await().AddDx(c=>{
        var s = new SlideData();
        s.slide = Slide = Slides.Count;
        s.gigs = new Dictionary<string,GigData>();
        Normalize(s);
        Slides.Add(s);
        new Await().AddAw(RestoreSlideAw,Slide).
        AddDl(aw=>{
          RedrawPageGear();
          ((IGigShowEdit)this).SaveAllAw(aw);
        }).Commit();
      }).Commit();
    }

    /// <summary>
    /// Proceeds only on OK. Removing the last remaining slide leaves one blank slide. Slide numbers
    /// are rewritten as 0..n-1, then the slide before is shown: removing 2 shows 1, and removing 0
    /// shows 0.
    /// </summary>
    public void RemSlideEv(jQueryEvent e)
    {
      StopSlidesEv(e);
      new Await().
      AddAw(new Ask().OkCancelAw,ThemeWhirliGig.DeleteMsg).
      AddAw(DomElement.RequireResultAw,true).
      AddDx(t=>{
        Slides.RemoveAt(Slide);
        if(Slides.Count == 0)Slides.Add(BlankSlide());
        var nn = 0;
        foreach(var s in Slides){s.slide = nn++;}
        new Await().AddAw(RestoreSlideAw,(int)Math.Max(Slide-1,0)).
        AddDl(aw=>{
          RedrawPageGear();
          ((IGigShowEdit)this).SaveAllAw(aw);
        }).Commit();
      }).Commit();
    }

    /// <summary>
    /// Every tick uses the current slide's interval. Redrawing with _playTmr set builds plain items
    /// rather than editable ones.
    /// </summary>
    public void PlaySlidesEv(jQueryEvent e)
    {
      Window.ClearInterval(_playTmr);
      _playTmr = Window.SetInterval(NextSlide,CurrentSlide.interval);
      RestoreSlideAw(Await.AsyncAw,Slide);
      RedrawPageGear();
    }

    /// <summary>
    /// Redraws only if autoplay was running, so the items can be rebuilt as editable.
    /// </summary>
    public void StopSlidesEv(jQueryEvent e)
    {
      if(_playTmr > 0)
      {
        Window.ClearInterval(_playTmr);
        _playTmr = 0;
        RestoreSlideAw(Await.AsyncAw,Slide);
      }
      RedrawPageGear();
    }

    /// <summary>
    /// Fills page CSS from the defaults, with the slide's own values winning. Rewrites TextItem
    /// paragraphs into .GigC divs, the inner selector that MapCss styles. Expects sd.gigs to be
    /// non-null.
    /// </summary>
    public void Normalize(SlideData sd)
    {
      sd.css = (Dictionary) jQuery.Extend(
        new Dictionary(), ThemeYoshi.DefaultPageCss, sd.css);

      foreach(KeyValuePair<string,GigData> kv in sd.gigs)
      {
        if(kv.Value.type == "TextItem")
          kv.Value.html = 
            kv.Value.html.Replace("<p>","<div class='GigC'>").
              Replace("</p>","</div>");
      }
    }

    /// <summary>
    /// Relies on the static Instance set by InitializeAw; items with a missing or zero tilt are
    /// left out.
    /// </summary>
    public static Dictionary GetTilts()
    {
      var tilts = new Dictionary();

      foreach(var kv in Instance.CurrentSlide.gigs)
      {
        var gd = kv.Value;
        if(Type.HasField(gd,"tilt") && gd.tilt != 0)
          tilts[gd.id] = gd.tilt;
      }
      return tilts;
    }
    /// <summary>
    /// Uses the lowest bottom edge of non-floated items across all slides, so the height stays
    /// steady between slides. Example: bottom 900 with the container top at 200 gives 690; negative
    /// results become 0.
    /// </summary>
    public void SetMinPageHeight()
    {
      var maxH = 0;
      foreach(var sd in Slides)
      {
        if(sd.gigs != null && sd.gigs.Count > 0)
        {
          foreach(var kv in sd.gigs)
          {
            if(!kv.Value.floated)
              maxH = (int)Math.Max(
                kv.Value.off.Top+kv.Value.dim.height,maxH);
          }
        }
      }
      var height = maxH - PageSelectToEl.GetOffset().Top - 10;
      if(height<0)height=0;
      PageSelectToEl.Height(height);
    }
    public void CuratingOff()
    {
      Storage.SetLocal(ThemeYoshi.CuratingKey,false);
      ThemeYoshi.ReloadPage();
    }
  }
}
