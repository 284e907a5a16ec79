/*
 * Reports the plugin's built-in version and keeps the latest known version in PlayerPrefs, which
 * persists it across editor sessions.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace TapsellSDK.Editor
{
public class TapsellSettings {

		private static String pluginVersion = "3.0.30";

		public static String getPluginVersion () {
			return pluginVersion;
		}

		public static void setLatestPluginVersion(String newVersion){
			PlayerPrefs.SetString ("TapsellLatestVersion", newVersion);
		}

		public static String getLatestPluginVersion(){
			// Returns null until a latest version has been stored, so callers must handle that
			// case.
			return PlayerPrefs.GetString ("TapsellLatestVersion", null);
		}

    }
}
