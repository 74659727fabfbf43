// Stand-in for the outside services: the in-app store (every purchase "not paid" unless a test says otherwise) and analytics (prints each event).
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
        /// <summary>Raised for each event sent (for tests).</summary>
        public static event Action<string, IDictionary<string, object>> Sent;

        /// <summary>Prints "analytics: name k=v ..." to standard output.</summary>
        public static void CustomEvent(string eventName, IDictionary<string, object> values)
        {
            var pairs = values == null ? "" : string.Concat(values.Select(p => " " + p.Key + "=" + p.Value));
            Console.WriteLine("analytics: " + eventName + pairs);
            Sent?.Invoke(eventName, values);
        }
    }
}
