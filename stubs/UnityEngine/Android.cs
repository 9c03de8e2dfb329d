// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the device side it
// reaches: java/util/Locale, the game activity (com.unity3d.player.UnityPlayer's currentActivity with
// the stat service's calls) and the share plug-in (com.ari.tool.UnityAndroidTool).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object target;
        internal readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        public T Call<T>(string methodName, params object[] args) => (T)Wrap(Invoke(target, methodName, args));
        public void Call(string methodName, params object[] args) => Invoke(target, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Wrap(Invoke(null, methodName, args));
        public void CallStatic(string methodName, params object[] args) => Invoke(null, methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            return (T)Wrap(p.GetValue(null));
        }

        object Invoke(object self, string methodName, object[] args)
        {
            object[] plain = args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
            MethodInfo m = type.GetMethods().FirstOrDefault(x => x.Name == methodName && x.IsStatic == (self == null) && x.GetParameters().Length == plain.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return m.Invoke(self, plain);
        }

        static object Wrap(object value) =>
            value == null || value is string || value.GetType().IsPrimitive ? value : new AndroidJavaObject(value, value.GetType());
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
        {
            ["java/util/Locale"] = typeof(Device.Locale),
            ["com.unity3d.player.UnityPlayer"] = typeof(Device.UnityPlayer),
            ["com.ari.tool.UnityAndroidTool"] = typeof(Device.UnityAndroidTool),
        };

        public AndroidJavaClass(string className) : base(null, classes.TryGetValue(className, out Type t) ? t
            : throw new Exception("java.lang.ClassNotFoundException: " + className)) { }
    }

    /// <summary>The device side that the bridge reaches, as C# classes.</summary>
    namespace Device
    {
        public class Locale
        {
            readonly CultureInfo culture;

            Locale(CultureInfo culture) { this.culture = culture; }

            /// <summary>The machine's UI language (English when none is set).</summary>
            public static Locale getDefault() =>
                new Locale(CultureInfo.CurrentUICulture.Name == "" ? CultureInfo.GetCultureInfo("en-US") : CultureInfo.CurrentUICulture);

            public static Locale US => new Locale(CultureInfo.GetCultureInfo("en-US"));

            /// <summary>The language's name in the given locale's language (only English names are known here), as Java gives it: "Chinese", "English".</summary>
            public string getDisplayLanguage(Locale inLocale) => CultureInfo.GetCultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
        }

        public class UnityPlayer
        {
            public static Activity currentActivity { get; } = new Activity();
        }

        public class Activity
        {
            /// <summary>The stat service's start; its stand-in logs and answers 0.</summary>
            public int baiduStatStart(string appKey)
            {
                Debug.Log("[stat] tracker started with key " + appKey);
                return 0;
            }

            public int testAdd(int a, int b) => a + b;
        }

        public class UnityAndroidTool
        {
            /// <summary>Prints what the share sheet would send.</summary>
            public static void share(string title, string subject, string text) =>
                Debug.Log($"[share] title: {title} | subject: {subject} | text: {text}");
        }
    }
}
