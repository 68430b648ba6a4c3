/*
 * Holds the fixed user-facing text for the slide show controls, the page buttons and the slide
 * delete prompt. When the class loads, it registers itself with Helpers.StaticInheritClass under
 * its own type name and ThemeBase's type name.
 */
using jQueryApi;
using Awaiter;
using Nsb.Classes;
using Yoshi.Classes;
using ThemeChain;

namespace ThemeChain
{
  [IgnoreNamespace]
  public class ThemeWhirliGig : ThemeBase
  {
    public const string AddSlideTitle = "Add a slide";
    public const string NextSlideTitle = "Next slide";
    public const string PrevSlideTitle = "Previous slide";
    public const string RemSlideTitle = "Remove this slide";
    public const string DeleteMsg = "Delete this slide for sure?";
    public const string PageAddBtnTitle = "add new page";
    public const string PageCancelBtnTitle = "cancel page changes";
    public const string PageAddDoneTitle = "apply changes";
    static readonly bool Initialized = 
      Helpers.StaticInheritClass(
        typeof(ThemeWhirliGig).Name,
        typeof(ThemeBase).Name);
  }
}
