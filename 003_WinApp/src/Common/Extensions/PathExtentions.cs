/*
 * String extensions that manage folders on disk. One makes sure a file path's parent folder exists
 * and returns the path so calls can be chained. One creates a folder, and one deletes a folder
 * tree, logging any failure instead of throwing.
 */
using System;
using System.IO;
using Serilog;

namespace WinApp.Common.Extensions;

public static class PathExtentions
{
    public static string CreateDirect(this string path)
    {
        var folder = Path.GetDirectoryName(path);
        // GetDirectoryName yields null for a root path or null input, so the caller gets null back
        // rather than the path.
        if (folder == null)
            return null;

        if (!Directory.Exists(folder))
            Directory.CreateDirectory(folder);
        return path;
    }

    public static void CreateDirectory(this string path)
    {
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);
    }

    public static void DeleteDirectory(this string path)
    {
        try
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }
        catch (Exception e)
        {
            Log.Error("DeleteDirectory:" + e.Message);
        }
    }
}
