// Stand-in for the Unity engine: WWW "downloads" asset bundles from a folder on this machine.
// Bundle file format (this stand-in's own): the file's text is the path of an asset registered with
// Resources.Register (or a file under Resources/); that asset is the bundle's mainAsset.
// The url is a file path (relative paths start at the app's base folder) or a file:// url. A missing file sets error.
using System;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }

		internal AssetBundle(Object mainAsset)
		{
			this.mainAsset = mainAsset;
		}

		// The bundle is gone; objects already made from it stay.
		public void Unload(bool unloadAllLoadedObjects)
		{
			mainAsset = null;
		}
	}

	// The file is read at once, so the download is done when made; a coroutine waiting on it resumes next frame.
	public class WWW
	{
		public string error { get; private set; }
		public AssetBundle assetBundle { get; private set; }

		WWW()
		{
		}

		// There is no cache: the bundle is read again whatever the version.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW();
			string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
			if (!Path.IsPathRooted(path))
				path = Path.Combine(AppContext.BaseDirectory, path);
			if (!File.Exists(path))
				www.error = "Couldn't open file " + path;
			else
				www.assetBundle = new AssetBundle(Resources.Load(File.ReadAllText(path).Trim()));
			return www;
		}
	}
}
