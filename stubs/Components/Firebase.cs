// Stand-in for Firebase (app and analytics): dependencies are always available; analytics events and user properties are kept and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// Always resolves to Available; on Android, the real call checks Google Play services and
        /// can report otherwise.
        /// </summary>
        public static Task<DependencyStatus> CheckDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        // Stand-in only: every event logged, in order (lock the list to read it while the game runs).
        public static readonly List<(string Name, Dictionary<string, object> Parameters)> Events =
            new List<(string Name, Dictionary<string, object> Parameters)>();

        // Stand-in only: the user properties set so far (lock Events to read it while the game runs).
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var values = new Dictionary<string, object>();
            foreach (Parameter p in parameters ?? new Parameter[0])
            {
                if (p != null) values[p.Name] = p.Value;
            }
            lock (Events)
            {
                Events.Add((name, values));
                Console.WriteLine("Analytics event: " + name +
                    (values.Count == 0 ? "" : " " + string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value))));
            }
        }

        public static void SetUserProperty(string name, string property)
        {
            lock (Events)
            {
                UserProperties[name] = property;
                Console.WriteLine("Analytics user property: " + name + "=" + property);
            }
        }
    }
}
