// Stand-in for UnityEngine.AndroidJavaObject, here the phone's vibrator plugin: a device stand-in that records each
// call it is given and answers with the type's default.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Engine.Record("AndroidJavaObject new " + className + Describe(args));
        }

        public void Call(string methodName, params object[] args)
        {
            Engine.Record("AndroidJavaObject " + className + "." + methodName + Describe(args));
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }

        static string Describe(object[] args)
        {
            return "(" + string.Join(", ", args.Select(a => a is System.Array arr ? "[" + string.Join(", ", arr.Cast<object>()) + "]" : a)) + ")";
        }
    }
}
