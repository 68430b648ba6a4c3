// Stand-in for Script#'s core library (mscorlib): declarations only, the members src/ calls.
// The ScriptCompiler stand-in maps them to the browser's names.
using System.Collections.Generic;

public class Dictionary
{
    public extern Dictionary(params object[] nameValuePairs);
    public extern object this[string key] { get; set; }
    public extern int Count { get; }
}
public sealed class IgnoreNamespaceAttribute : System.Attribute { }

namespace System
{
    public class Object { public extern virtual string ToString(); }
    public class ValueType { }
    public struct Void { }
    public struct Boolean { }
    public struct Int32 { }
    public struct Double { }
    public struct IntPtr { }
    public struct RuntimeTypeHandle { }
    public class Attribute { }
    public sealed class ParamArrayAttribute : Attribute { }
    public abstract class Delegate { }
    public abstract class MulticastDelegate : Delegate { }
    public abstract class Array { public extern int Length { get; } }
    public delegate void Action();
    public delegate void Action<T>(T a);
    public delegate void Action<T1, T2>(T1 a, T2 b);
    public delegate void Action<T1, T2, T3>(T1 a, T2 b, T3 c);
    public delegate TResult Func<TResult>();
    /// <summary>
    /// Declares only the few members the program calls; Script#'s String offers many more, such as
    /// IndexOf and Substring.
    /// </summary>
    public sealed class String
    {
        public extern int Length { get; }
        public extern string Substr(int start, int length);
        public extern string Trim();
        public extern string Replace(string oldText, string replaceText);
        public extern string[] Split(string separator);
        public extern string[] Match(RegularExpression rx);
        public static extern bool IsNullOrEmpty(string s);
    }
    public class Exception { public extern Exception(string message); }
    public sealed class Type
    {
        public extern string Name { get; }
        public static extern object GetField(object o, string name);
        public static extern void SetField(object o, string name, object value);
        public static extern bool HasField(object o, string name);
        public static extern string GetScriptType(object o);
    }
    public static class Math { public static extern double Max(double a, double b); }
    public static class Number
    {
        public static extern int ParseInt(string s);
        public static extern double ParseFloat(string s);
    }
    public static class Arguments { public static extern int Length { get; } }
    public static class Script
    {
        public static extern object Literal(string script, params object[] args);
        public static extern object Eval(string script);
        public static extern T Value<T>(T a, T b);
        public static extern bool IsValue(object o);
    }
    public sealed class RegularExpression
    {
        public extern RegularExpression(string pattern);
        public extern RegularExpression(string pattern, string flags);
        public extern string[] Exec(string s);
        public extern bool Test(string s);
    }
}

namespace System.Collections
{
    public interface IEnumerable { IEnumerator GetEnumerator(); }
    public interface IEnumerator { object Current { get; } bool MoveNext(); }
}

namespace System.Collections.Generic
{
    public interface IEnumerator<T> { T Current { get; } bool MoveNext(); }
    public interface KeyValuePair<TKey, TValue> { TKey Key { get; } TValue Value { get; } }
    public sealed class List<T>
    {
        public extern void Add(T item);
        public extern void RemoveAt(int index);
        public extern int Count { get; }
        public extern T this[int index] { get; set; }
        public extern IEnumerator<T> GetEnumerator();
    }
    public sealed class Dictionary<TKey, TValue>
    {
        public extern TValue this[TKey key] { get; set; }
        public extern int Count { get; }
        public extern IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();
    }
}

namespace System.Reflection
{
    public sealed class DefaultMemberAttribute : Attribute { public extern DefaultMemberAttribute(string name); }
}

namespace System.Runtime.CompilerServices
{
    public sealed class AlternateSignatureAttribute : Attribute { }
    public sealed class PreserveNameAttribute : Attribute { }
    public sealed class PreserveCaseAttribute : Attribute { }
    public sealed class ImportedAttribute : Attribute { }
}

namespace System.Html
{
    public interface Element { }
    public static class Window
    {
        public static extern int SetTimeout(Action fn, int ms);
        public static extern int SetInterval(Action fn, int ms);
        public static extern void ClearInterval(int id);
        public static extern bool Confirm(string message);
    }
    public static class Document { public static extern Element Body { get; } }
}

namespace System.Serialization
{
    public static class Json
    {
        public static extern object Parse(string json);
        public static extern string Stringify(object o);
    }
}
