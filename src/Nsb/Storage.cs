/*
 * Reads and removes session-storage entries and writes local-storage entries by key, each call
 * going straight to the browser's storage objects.
 */
using System;

namespace Nsb
{
    /// <summary>The browser's session and local storage.</summary>
    public class Storage
    {
        public static object GetSession(string key)
        {
            // getItem gives null for a key that is not stored.
            return Script.Literal("sessionStorage.getItem({0})", key);
        }
        public static void RemoveSession(string key)
        {
            Script.Literal("sessionStorage.removeItem({0})", key);
        }
        public static void SetLocal(string key, object value)
        {
            Script.Literal("localStorage.setItem({0}, {1})", key, value);
        }
    }
}
