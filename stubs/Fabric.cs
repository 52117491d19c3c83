// Stand-in for Fabric Answers: no analytics service here; each event is written with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        /// <summary>
        /// Only the method is logged; the content fields and custom attributes are dropped, while
        /// Fabric Answers sends them with the event.
        /// </summary>
        public static void LogShare(string method, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes)
        {
            Debug.Log("Answers share: " + method);
        }

        public static void LogLogin(string method, bool success)
        {
            Debug.Log("Answers login: " + method + " " + success);
        }
    }
}
