// Stand-in for UnityEngine's AndroidJavaObject (headless, for the host): calls go to in-process stand-ins of
// the Java classes, registered below by class name; there is no Java.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Java class name -> its static methods (method name, arguments -> result).
        private static readonly Dictionary<string, Func<string, object[], object>> classes =
            new Dictionary<string, Func<string, object[], object>>
            {
                { "com.calnotix.AN_PushFixer", PushService.AN_PushFixer },
            };

        private readonly Func<string, object[], object> javaClass;

        public AndroidJavaObject(string className)
        {
            if (!classes.TryGetValue(className, out javaClass))
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            javaClass(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)javaClass(methodName, args);
        }

        // Releases the Java reference; there is none here.
        public void Dispose()
        {
        }
    }
}
