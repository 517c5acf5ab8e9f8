// Stand-ins for the Android plug-in (the camera's gallery and the native message box) and for the
// ad banner: there is no device, renderer or ad network, so they write a placeholder file and print.
using System;
using System.IO;

public class GallerySaveResult { public bool IsSucceeded; }

public class AndroidCamera {
	public static AndroidCamera Instance = new AndroidCamera();
	// Where the pictures go: a setting.
	public static string GalleryFolder = "Gallery";
	public event Action<GallerySaveResult> OnImageSaved = delegate { };

	// No renderer: the picture is an empty placeholder file, named by the time when no name is given.
	public void SaveScreenshotToGallery (string name) {
		GallerySaveResult result = new GallerySaveResult { IsSucceeded = true };
		try {
			Directory.CreateDirectory(GalleryFolder);
			File.WriteAllBytes(Path.Combine(GalleryFolder, (name == "" ? DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") : name) + ".png"), new byte[0]);
		} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
			result.IsSucceeded = false;
		}
		OnImageSaved(result);
	}
}

public class AndroidMessage {
	public static void Create (string title, string message) { Console.WriteLine("Message: " + title + " " + message); }
}

public class AndroidAdMobBannerInterstitial {
	public static AndroidAdMobBannerInterstitial instance = new AndroidAdMobBannerInterstitial();
	public void ShowBanner () { Console.WriteLine("Banner shown"); }
}
