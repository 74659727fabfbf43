// Stand-in for the outside services: the in-app store (every purchase "not paid" unless a test says otherwise) and analytics (prints each event).
// Store.Purchase is this project's own stand-in call for the store, not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        /// <summary>The answer to every purchase; false unless a test sets it.</summary>
        public static bool AnswerPaid;

        /// <summary>Answers at once with AnswerPaid.</summary>
        public static void Purchase(string productId, Action<bool> onResult) => onResult?.Invoke(AnswerPaid);
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Prints "analytics: name k=v ..." to standard output.</summary>
        public static void CustomEvent(string eventName, IDictionary<string, object> values)
        {
            var pairs = values == null ? "" : string.Concat(values.Select(p => " " + p.Key + "=" + p.Value));
            Console.WriteLine("analytics: " + eventName + pairs);
        }
    }
}
