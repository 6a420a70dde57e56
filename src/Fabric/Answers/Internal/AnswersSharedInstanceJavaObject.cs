/*
 * Wraps the Android Answers singleton. The constructor fetches it once through the Java class's
 * static getInstance, and Log calls the named Java method on it with the event's Java object.
 */
using UnityEngine;

namespace Fabric.Answers.Internal
{
    internal class AnswersSharedInstanceJavaObject
    {
        private AndroidJavaObject javaObject;

        public AnswersSharedInstanceJavaObject()
        {
            AndroidJavaClass answersJavaClass = new AndroidJavaClass("com.crashlytics.android.answers.Answers");
            this.javaObject = answersJavaClass.CallStatic<AndroidJavaObject>("getInstance");
        }

        public void Log(string methodName, AnswersEventInstanceJavaObject eventInstance)
        {
            this.javaObject.Call(methodName, eventInstance.javaObject);
        }
    }
}
