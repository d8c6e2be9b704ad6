// Stand-in for the analytics services (Google Analytics, Flurry, Unity Analytics, and the events that AppsFlyer
// and Facebook count): the host's part. Every event the game sends is kept in memory, in order, and can be read back.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AnalyticsHost
{
    public sealed class Event
    {
        internal Event(string service, string name, IDictionary<string, object> parameters)
        {
            Service = service;
            Name = name;
            Parameters = parameters;
        }

        public string Service { get; private set; }
        public string Name { get; private set; }
        public IDictionary<string, object> Parameters { get; private set; }
    }

    private static readonly List<Event> _events = new List<Event>();

    [ModuleInitializer]
    internal static void ForgetOnRestart()
    {
        Engine.LibraryReset += _events.Clear;
    }

    public static IReadOnlyList<Event> Events
    {
        get { return _events; }
    }

    internal static void Record<T>(string service, string name, IDictionary<string, T> parameters)
    {
        Dictionary<string, object> copy = parameters == null
            ? new Dictionary<string, object>()
            : parameters.ToDictionary(p => p.Key, p => (object)p.Value);
        _events.Add(new Event(service, name, copy));
    }
}
