// A plain stand-in for the Android side: Unity's player class, under its Java name. It hands the
// game an activity and carries the Android side's answers to the game's GameObjects.
using System;
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        /// <summary>Calls that method, with the message, on the components of the GameObject of that name.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Console.WriteLine("[Android] UnitySendMessage to " + objectName + "." + methodName + ": \"" + message + "\"");
            GameObject target = GameObject.all.FirstOrDefault(go => go.name == objectName);
            if (target == null)
                return;
            foreach (Component component in target.components.ToArray())
                component.GetType().GetMethod(methodName, UnityEngine.Object.Members)?.Invoke(component, new object[] { message });
        }
    }

    public class Activity
    {
        public object getWindow()
        {
            Console.WriteLine("[Android] activity window");
            return new object();
        }
    }
}
