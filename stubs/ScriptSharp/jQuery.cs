// Stand-in for Script#'s jQuery and jQuery UI import libraries: declarations only, the members src/ calls.
using System;
using System.Html;

namespace jQueryApi
{
    /// <summary>
    /// Declares jQuery and jQuery UI signatures with no bodies: static jQuery methods select, wrap
    /// or create elements and return a jQueryObject, most of whose methods return a jQueryObject so
    /// calls chain, while events, offsets and jQuery UI positioning and dragging get their own
    /// types.
    /// </summary>
    public delegate void jQueryEventHandler(jQueryEvent e);
    public interface jQueryEvent { Element Target { get; } void PreventDefault(); void StopPropagation(); }
    public interface jQueryPosition { int Left { get; } int Top { get; } }
    public static class jQuery
    {
        public static extern jQueryObject Select(string selector);
        public static extern jQueryObject Select(string selector, jQueryObject context);
        public static extern jQueryObject FromHtml(string html);
        public static extern jQueryObject FromObject(object o);
        public static extern jQueryObject FromElement(Element e);
        public static extern jQueryObject Document { get; }
        public static extern object Extend(params object[] objects);
        public static extern void GetScript(string url, Action done);
        public static extern void GetJSON(string url, Action<object> success);
        public static extern void Post(string url, object data, Action<object> success);
    }
    public interface jQueryObject
    {
        int Length { get; }
        Element this[int index] { get; }
        jQueryObject AddClass(string c);
        jQueryObject Attribute(string name, string value);
        jQueryObject Attribute(Dictionary attributes);
        jQueryObject CSS(Dictionary css);
        jQueryObject CSS(string name, string value);
        string GetCSS(string name);
        jQueryObject Data(string key, object value);
        jQueryObject Width(int w);
        int GetWidth();
        jQueryObject Height(int h);
        int GetHeight();
        jQueryObject AppendTo(jQueryObject target);
        jQueryObject AppendTo(string target);
        jQueryObject PrependTo(jQueryObject target);
        jQueryObject Append(string html);
        jQueryObject Find(string selector);
        jQueryObject Children();
        jQueryObject Empty();
        jQueryObject Remove();
        jQueryObject Show();
        jQueryObject FadeIn(int ms);
        jQueryObject FadeOut(int ms);
        jQueryObject Text(string text);
        jQueryObject Trigger(string eventName);
        jQueryObject On(string eventName, jQueryEventHandler handler);
        string GetValue();
        jQueryObject Value(string value);
        jQueryPosition GetOffset();
        jQueryPosition GetPosition();
        T Plugin<T>();
    }
}
namespace jQueryApi.UI
{
    public interface jQueryUIObject
    {
        jQueryObject Position(Dictionary how);
        jQueryObject Draggable(Dictionary options);
    }
}
