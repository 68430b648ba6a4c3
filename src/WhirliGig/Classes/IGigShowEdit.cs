/*
 * Lists the editor hooks GigShow calls when editing: item configuration and dragging, saving, page
 * menu, undo seeding and auto sizing.
 */
using ThemeChain;
using System;
using jQueryApi;
using Nsb.Classes;
using Awaiter;
using Yoshi.Classes;
using Uri = Nsb.Classes.Uri;
using Name = Nsb.Resources.Name;

namespace WhirliGig.Classes
{
  [IgnoreNamespace]
  public interface IGigShowEdit
  {
    Dictionary Configure(GigData gd,Gig gg);
    void SaveAllAw(Await awp);
    Gig NewGigEdit(GigShow gse);
    void PageMenu();
    void MakeDraggable(Gig gg);
    void UndoStart(string content,int slide);
    void AutoSize(GigData gd);
  }

}
