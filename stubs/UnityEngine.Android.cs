// Stand-in for the phone behind Unity's AndroidJavaClass and AndroidJavaObject: a small model of
// exactly the Java calls src/UnityAndroid.cs makes (toasts, intents, activities, installed apps).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// A name missing from this fixed table throws KeyNotFoundException from the dictionary,
        /// where Unity throws AndroidJavaException.
        /// </summary>
        private static readonly Dictionary<string, object> statics = new Dictionary<string, object>
        {
            { "android.widget.Toast.LENGTH_SHORT", 0 },
            { "android.widget.Toast.LENGTH_LONG", 1 },
            { "android.content.Intent.ACTION_VIEW", "android.intent.action.VIEW" },
            { "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
            { "android.content.Intent.EXTRA_TITLE", "android.intent.extra.TITLE" },
            { "android.content.Intent.EXTRA_STREAM", "android.intent.extra.STREAM" },
            { "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
            { "android.provider.Settings.ACTION_APPLICATION_DETAILS_SETTINGS", "android.settings.APPLICATION_DETAILS_SETTINGS" },
            { "com.unity3d.player.UnityPlayer.currentActivity", new AndroidJavaObject("android.app.Activity") }
        };

        protected readonly string className;
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        /// <summary>
        /// Only the first constructor argument is kept; the rest are ignored.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length > 0)
            {
                fields[className == "android.content.Intent" ? "act" : "value"] = args[0];
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)statics[className + "." + fieldName];
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        /// <summary>
        /// Only these four names are answered, whatever the class, so makeText works on any class
        /// and its context and duration arguments are ignored.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "makeText":
                    return (T)(object)new AndroidJavaObject("android.widget.Toast", args[1]);
                case "createChooser":
                    var chooser = new AndroidJavaObject("android.content.Intent", "android.intent.action.CHOOSER");
                    chooser.extras["android.intent.extra.INTENT"] = args[0];
                    chooser.extras["android.intent.extra.TITLE"] = args[1];
                    return (T)(object)chooser;
                case "fromFile":
                    return (T)(object)new AndroidJavaObject("android.net.Uri", "file://" + ((AndroidJavaObject)args[0]).fields["value"]);
                case "parse":
                    return (T)(object)new AndroidJavaObject("android.net.Uri", args[0]);
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getApplicationContext":
                case "getPackageManager":
                    return (T)(object)this;
                // The runnable runs at once on the calling thread, where Android posts it to the
                // UI thread to run later.
                case "runOnUiThread":
                    ((AndroidJavaRunnable)args[0])();
                    return default(T);
                case "show":
                    Engine.Print("Toast: " + fields["value"]);
                    return default(T);
                case "getLaunchIntentForPackage":
                    return Engine.InstalledPackages.Contains((string)args[0]) ? (T)(object)new AndroidJavaObject("android.content.Intent", "android.intent.action.MAIN") : default(T);
                case "startActivity":
                    var intent = (AndroidJavaObject)args[0];
                    // An intent with no package set always starts, whatever its action or data.
                    if (intent.fields.ContainsKey("pkg") && !Engine.InstalledPackages.Contains((string)intent.fields["pkg"]))
                    {
                        throw new AndroidJavaException("android.content.ActivityNotFoundException: No Activity found to handle " + intent);
                    }
                    Engine.Print("startActivity " + intent);
                    return default(T);
                case "setAction":
                    fields["act"] = args[0];
                    break;
                case "setType":
                    fields["typ"] = args[0];
                    break;
                case "setData":
                    fields["dat"] = args[0];
                    break;
                case "setDataAndType":
                    fields["dat"] = args[0];
                    fields["typ"] = args[1];
                    break;
                case "setPackage":
                    fields["pkg"] = args[0];
                    break;
                case "putExtra":
                    extras[(string)args[0]] = args[1];
                    break;
                default:
                    throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
            }
            return (T)(object)this;
        }

        public override string ToString()
        {
            if (className != "android.content.Intent")
            {
                return Convert.ToString(fields.ContainsKey("value") ? fields["value"] : className);
            }
            var parts = fields.Select(f => f.Key + "=" + f.Value).ToList();
            if (extras.Count > 0)
            {
                parts.Add("extras={" + string.Join(", ", extras.Select(e => e.Key + "=" + e.Value)) + "}");
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
