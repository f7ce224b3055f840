/*
 * Captures a screenshot named Screenshot.png when the component starts, and builds that name's
 * path under the persistent data folder.
 */
using UnityEngine;
using System.IO;

namespace VoxelBusters.NativePlugins.Demo
{
	public class Utility : MonoBehaviour 
	{
		void Start ()
		{
			Application.CaptureScreenshot ("Screenshot.png");
		}

		public static string GetScreenshotPath ()
		{
			return Path.Combine (Application.persistentDataPath, "Screenshot.png");
		}
	}
}
