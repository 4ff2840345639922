using System;
using System.Collections.Generic;
using System.Reflection;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Marks a static method (string data) that handles the native message of this name. The native
    /// shell hands its messages to Dispatch, which calls every handler of the name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class HandleNativeMessageAttribute : Attribute
    {
        public readonly string Message;

        private static Dictionary<string, List<MethodInfo>> _handlers;

        public HandleNativeMessageAttribute(string message)
        {
            Message = message;
        }

        /// <summary>
        /// False when no method handles the message.
        /// </summary>
        public static bool Dispatch(string message, string data)
        {
            if (_handlers == null)
            {
                _handlers = new Dictionary<string, List<MethodInfo>>();
                foreach (var type in typeof(HandleNativeMessageAttribute).Assembly.GetTypes())
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                foreach (var attribute in method.GetCustomAttributes<HandleNativeMessageAttribute>())
                {
                    if (!_handlers.TryGetValue(attribute.Message, out var list))
                    {
                        _handlers[attribute.Message] = list = new List<MethodInfo>();
                    }

                    list.Add(method);
                }
            }

            if (!_handlers.TryGetValue(message, out var handlers))
            {
                DebugBuild.LogWarning("没有处理原生消息的方法:" + message);
                return false;
            }

            foreach (var handler in handlers)
            {
                handler.Invoke(null, new object[] { data });
            }

            return true;
        }
    }
}
