using System;
using System.Collections.Generic;
using System.Html;
using System.Runtime.CompilerServices;
using jQueryApi;
using Nsb;

namespace Awaiter
{
    /// <summary>A chain of steps run in order. A step goes on when Done() is called on the chain, which is handed to each step and shares its data (aw["Data"], aw["result"]) along the chain.</summary>
    public class Await
    {
        /// <summary>A parent that waits for nothing.</summary>
        public static readonly Await AsyncAw = new Await();
        private readonly List<Action> _steps = new List<Action>();
        private int _at;
        private Await _parent;
        private string _handlerName;
        private Action<Await> _handler;

        public extern object this[string key] { get; set; }

        public Await AddDl(Action<Await> fn)
        {
            _steps.Add(() => fn(this));
            return this;
        }
        public Await AddDx(Action<Await> fn)
        {
            return AddDl(aw => { fn(aw); aw.Done(); });
        }
        public Await AddFn(Action fn)
        {
            return AddDl(aw => { fn(); aw.Done(); });
        }
        [AlternateSignature]
        public extern Await AddAw(Action<Await> fn);
        [AlternateSignature]
        public extern Await AddAw<T>(Action<Await, T> fn, T arg);
        public Await AddAw<T, U>(Action<Await, T, U> fn, T arg1, U arg2)
        {
            return AddDl(aw => fn(aw, arg1, arg2));
        }
        public Await WaitDx(Func<bool> test)
        {
            return AddDl(aw => Wait(test));
        }
        private void Wait(Func<bool> test)
        {
            if (test()) Done();
            else Window.SetTimeout(() => Wait(test), 10);
        }
        public Await Sleep(int ms)
        {
            return AddDl(aw => Window.SetTimeout(Done, ms));
        }
        public Await LoadCss(string url)
        {
            return AddDl(aw => jQuery.FromHtml("<link rel='stylesheet'/>").
                On("load error", e => Done()).Attribute("href", url).AppendTo("head"));
        }
        public Await LoadScript(string url)
        {
            return AddDl(aw => jQuery.GetScript(url, Done));
        }
        /// <summary>When a step fails, fn runs instead of the rest of the chain.</summary>
        public Await HandleDl(string name, Action<Await> fn)
        {
            _handlerName = name;
            _handler = fn;
            return this;
        }
        [AlternateSignature]
        public extern void Commit();
        public void Commit(Await parent)
        {
            _parent = parent;
            Done();
        }
        public void Done()
        {
            if (_at < _steps.Count)
            {
                try
                {
                    _steps[_at++]();
                }
                catch (Exception e)
                {
                    Fail(e);
                }
            }
            else if (_parent != null)
            {
                Await p = _parent;
                _parent = null;
                p.Done();
            }
        }
        public void Fail(Exception e)
        {
            _at = _steps.Count;
            if (_handler == null) throw e;
            Inform.Debug(_handlerName);
            _handler(this);
        }
        /// <summary>Ends the chain of aw at once, skipping what is left, and tells its parent.</summary>
        public static void FinishAw(Await aw)
        {
            aw._at = aw._steps.Count;
            aw.Done();
        }
    }
}
