// Stands in for the Google Play OBB downloader plug-in: expansion files in a folder under persistentDataPath.
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
    const string package = "com.game";
    static string folder, mainPath, patchPath;

    public static bool RunningOnAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static string GetExpansionFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "Android", "obb", package);
    }

    public static string GetMainOBBPath(string expPath) { return Find(expPath, "main", ref mainPath); }

    public static string GetPatchOBBPath(string expPath) { return Find(expPath, "patch", ref patchPath); }

    public static string GetMainOBBPath_ifNoExist(string expPath)
    {
        return Path.Combine(expPath, "main.1." + package + ".obb");
    }

    // Forgets the found paths so the next Get looks in the folder again.
    public static void resetPath()
    {
        folder = mainPath = patchPath = null;
    }

    static string Find(string expPath, string kind, ref string found)
    {
        if (expPath == null || !Directory.Exists(expPath))
            return null;
        if (expPath != folder)
        {
            folder = expPath;
            mainPath = patchPath = null;
        }
        return found ?? (found = Directory.GetFiles(expPath, kind + ".*.obb").FirstOrDefault());
    }
}
