using UnityEngine;

namespace Fabric.Answers.Internal
{
    /// <summary>
    /// Holds one Answers event as a Java object, which AnswersSharedInstanceJavaObject.Log hands on.
    /// </summary>
    internal class AnswersEventInstanceJavaObject
    {
        public AndroidJavaObject javaObject;

        public AnswersEventInstanceJavaObject(string eventClassName)
        {
            this.javaObject = new AndroidJavaObject(eventClassName);
        }
    }
}
