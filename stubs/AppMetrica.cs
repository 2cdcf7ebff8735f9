// Stand-in for the AppMetrica analytics wrapper (SysaRia.Analytics). Not its code; written from this game's callers.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SysaRia.Analytics
{
    public interface IYandexAppMetrica
    {
        void ReportEvent(string message);
        void ReportEvent(string message, IDictionary<string, object> parameters);
    }

    public class AppMetrica : IYandexAppMetrica
    {
        private static readonly AppMetrica instance = new AppMetrica();
        public static IYandexAppMetrica Instance => instance;

        /// <summary>Raised for every reported event (parameters null when none), so tests can see them.</summary>
        public static event Action<string, IDictionary<string, object>> Reported;

        public void ReportEvent(string message)
        {
            Engine.Print($"[analytics] {message}");
            Reported?.Invoke(message, null);
        }

        /// <summary>Prints the parameters as compact JSON; nested dictionaries stay nested.</summary>
        public void ReportEvent(string message, IDictionary<string, object> parameters)
        {
            Engine.Print($"[analytics] {message} {JsonConvert.SerializeObject(parameters, Formatting.None)}");
            Reported?.Invoke(message, parameters);
        }
    }
}
