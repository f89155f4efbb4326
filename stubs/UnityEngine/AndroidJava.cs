// Stand-in for Unity's bridge to Java (AndroidJavaObject, AndroidJavaClass). There is no Java VM:
// the "Java" classes are C# classes in this folder under the same package and class names,
// reached by reflection.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly Type type;
        private readonly object obj;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            obj = Activator.CreateInstance(type, Unwrap(args));
        }

        internal AndroidJavaObject(Type type, object obj)
        {
            this.type = type;
            this.obj = obj;
        }

        public void Call(string methodName, params object[] args)
        {
            // Methods are looked up by name alone here, so an overloaded name fails, whereas Unity
            // picks the Java overload from the argument types.
            type.GetMethod(methodName).Invoke(obj, Unwrap(args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(type.GetMethod(methodName).Invoke(obj, Unwrap(args)));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName).GetValue(null));
        }

        internal static Type FindClass(string className)
        {
            return typeof(AndroidJavaObject).Assembly.GetType(className, true);
        }

        private static T Wrap<T>(object value)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value.GetType(), value) : (T)value;
        }

        private static object[] Unwrap(object[] args)
        {
            return args.Select(a => a is AndroidJavaObject j ? j.obj : a).ToArray();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }
}
