/*
 * Wraps Android platform calls made through Unity's Java bridge: showing a toast, launching view
 * and share intents, opening an app's settings page, and checking whether a package has a launch
 * intent. Each method looks up the current activity from the Unity player class again on every
 * call, builds the Java objects it needs and hands them to that activity, so no state is kept
 * between calls. Toasts are posted through runOnUiThread, while the intent methods call
 * startActivity directly from the calling thread.
 */
using UnityEngine;

public static class UnityAndroid {
  public static void MakeToast(string message, int length) {

    // A length of 0 selects LENGTH_SHORT and any other value, negatives included, selects
    // LENGTH_LONG. The chosen name is later read as a static int field of android.widget.Toast.
    string toastLength = string.Empty;
    if (length == 0) {
      toastLength = "LENGTH_SHORT";
    } else {
      toastLength = "LENGTH_LONG";
    }

    AndroidJavaClass _UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject _Activity = _UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    // The application context is fetched here on the calling thread and captured by the closure,
    // together with message and toastLength.
    AndroidJavaObject _context = _Activity.Call<AndroidJavaObject>("getApplicationContext");

    // Toast creation and show are queued on the activity's UI thread rather than run on the
    // current thread, so MakeToast returns before the toast appears.
    _Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
      AndroidJavaClass _AndroidJavaClass = new AndroidJavaClass("android.widget.Toast");
      AndroidJavaObject _AndroidJavaObject = _AndroidJavaClass.CallStatic<AndroidJavaObject>("makeText", _context, message, _AndroidJavaClass.GetStatic<int>(toastLength));
      _AndroidJavaObject.Call("show");
    }));
  }

  public static class Intent {

    public static void Action_View(string path, string type) {
      AndroidJavaClass _intent_c = new AndroidJavaClass ("android.content.Intent");
      AndroidJavaObject _intent_o = new AndroidJavaObject ("android.content.Intent");

      AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
      // The path is wrapped in a java.io.File and Uri.fromFile turns it into a file-scheme URI.
      AndroidJavaObject uriObject = new AndroidJavaObject ("java.io.File", path);
      AndroidJavaObject _uri = uriClass.CallStatic<AndroidJavaObject> ("fromFile", uriObject);

      _intent_o.Call<AndroidJavaObject> ("setAction", _intent_c.GetStatic<string> ("ACTION_VIEW"));
      _intent_o.Call<AndroidJavaObject> ("setDataAndType", _uri, type + "/*");

      AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
      AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");

      currentActivity.Call ("startActivity", _intent_o);
    }

    /// <summary>
    /// Shares the file as EXTRA_STREAM through a system chooser titled "Share Via". The title
    /// argument only fills EXTRA_TITLE and defaults to an empty string.
    /// </summary>
    public static void Action_Send(string path, string type, string title = "") {
      AndroidJavaClass _intent_c = new AndroidJavaClass ("android.content.Intent");

      AndroidJavaObject _intent_o = new AndroidJavaObject ("android.content.Intent");
      _intent_o.Call<AndroidJavaObject> ("setAction", _intent_c.GetStatic<string> ("ACTION_SEND"));
      _intent_o.Call<AndroidJavaObject> ("setType", type + "/*");
      _intent_o.Call<AndroidJavaObject> ("putExtra" ,_intent_c.GetStatic<string> ("EXTRA_TITLE"), title);

      AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
      AndroidJavaObject uriObject = new AndroidJavaObject ("java.io.File", path);
      AndroidJavaObject _intent_uri = uriClass.CallStatic<AndroidJavaObject> ("fromFile", uriObject);

      _intent_o.Call<AndroidJavaObject> ("putExtra" , _intent_c.GetStatic<string> ("EXTRA_STREAM"), _intent_uri);

      AndroidJavaClass player_c = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
      AndroidJavaObject Activity_o = player_c.GetStatic<AndroidJavaObject> ("currentActivity");

      // Starting the chooser instead of the raw intent lets the user pick any app that accepts
      // ACTION_SEND for this MIME type.
      AndroidJavaObject jChooser = _intent_c.CallStatic<AndroidJavaObject>("createChooser", _intent_o, "Share Via");
      Activity_o.Call ("startActivity", jChooser);
    }

    /// <summary>
    /// Builds the same share intent as the overload above, but setPackage pins it to one app and no
    /// chooser is shown.
    /// </summary>
    public static void Action_Send(string path, string type, string packageName, string title = "") {
      AndroidJavaClass _intent_c = new AndroidJavaClass ("android.content.Intent");

      AndroidJavaObject _intent_o = new AndroidJavaObject ("android.content.Intent");
      _intent_o.Call<AndroidJavaObject> ("setAction", _intent_c.GetStatic<string> ("ACTION_SEND"));
      _intent_o.Call<AndroidJavaObject> ("setType", type + "/*");
      _intent_o.Call<AndroidJavaObject> ("putExtra" ,_intent_c.GetStatic<string> ("EXTRA_TITLE"), title);


      AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
      AndroidJavaObject uriObject = new AndroidJavaObject ("java.io.File", path);
      AndroidJavaObject _intent_uri = uriClass.CallStatic<AndroidJavaObject> ("fromFile", uriObject);

      _intent_o.Call<AndroidJavaObject> ("putExtra" , _intent_c.GetStatic<string> ("EXTRA_STREAM"), _intent_uri);

      _intent_o.Call<AndroidJavaObject> ("setPackage" , packageName);

      AndroidJavaClass player_c = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
      AndroidJavaObject Activity_o = player_c.GetStatic<AndroidJavaObject> ("currentActivity");

      Activity_o.Call ("startActivity", _intent_o);
    }

    /// <summary>
    /// Sends the message as EXTRA_TEXT with type text/plain directly to the given package, without
    /// a chooser.
    /// </summary>
    public static void Action_Send_Text(string message, string packageName) {
      AndroidJavaClass _intent_c = new AndroidJavaClass ("android.content.Intent");

      AndroidJavaObject _intent_o = new AndroidJavaObject ("android.content.Intent");
      _intent_o.Call<AndroidJavaObject> ("setAction", _intent_c.GetStatic<string> ("ACTION_SEND"));
      _intent_o.Call<AndroidJavaObject> ("setType", "text/plain");
      _intent_o.Call<AndroidJavaObject> ("putExtra" ,_intent_c.GetStatic<string> ("EXTRA_TEXT"), message);

      _intent_o.Call<AndroidJavaObject> ("setPackage" , packageName);

      AndroidJavaClass player_c = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
      AndroidJavaObject Activity_o = player_c.GetStatic<AndroidJavaObject> ("currentActivity");

      Activity_o.Call ("startActivity", _intent_o);

    }

    public static void Action_Application_Settings(string packageName) {
      AndroidJavaClass _intent_c = new AndroidJavaClass("android.content.Intent");
      AndroidJavaClass _settings_c = new AndroidJavaClass("android.provider.Settings");
      // The settings action string is passed to the Intent constructor, so no separate setAction
      // call is needed.
      AndroidJavaObject _intent_o = new AndroidJavaObject("android.content.Intent", _settings_c.GetStatic<string>("ACTION_APPLICATION_DETAILS_SETTINGS"));

      AndroidJavaClass _uri_c = new AndroidJavaClass ("android.net.Uri");
      // Builds a package-scheme URI, for example "com.example.app" becomes
      // "package:com.example.app", which tells the settings screen whose details to show.
      AndroidJavaObject _uri_o = _uri_c.CallStatic<AndroidJavaObject>("parse", "package:" + packageName);

      _intent_o.Call<AndroidJavaObject>("setData", _uri_o);

      AndroidJavaClass player_c = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
      AndroidJavaObject Activity_o = player_c.GetStatic<AndroidJavaObject> ("currentActivity");

      Activity_o.Call ("startActivity", _intent_o);
    }

    /// <summary>
    /// Reports true only when the package manager returns a launch intent for bundleID. An
    /// exception is logged and swallowed, leaving the intent null, so the method returns false; an
    /// installed package without a launchable activity also yields null and therefore false.
    /// </summary>
    public static bool IsAppInstalled(string bundleID) {
      AndroidJavaClass _UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject _Activity = _UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
      AndroidJavaObject _PackageManager = _Activity.Call<AndroidJavaObject>("getPackageManager");
      Debug.Log(" ********"+"LaunchOtherApp ");
      AndroidJavaObject _launchIntent = null;
      try
      {
        _launchIntent = _PackageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
      }
      catch(System.Exception e)
      {
        Debug.Log("exception"+e.Message);
      }

      if(_launchIntent == null)
        return false;

      return true;
    }
  }
}
