// Stand-in for the ZipUtil native plug-in: zips files and folders with System.IO.Compression.
using System.IO;
using System.IO.Compression;

public static class ZipUtil
{
    // Each folder is stored under its own name, with its files and sub-folders; each file under its name.
    public static void Zip(string zipPath, string[] paths)
    {
        if (File.Exists(zipPath))
            File.Delete(zipPath);
        using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
        {
            foreach (var path in paths)
            {
                if (Directory.Exists(path))
                {
                    var root = Path.GetDirectoryName(Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar));
                    foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                        zip.CreateEntryFromFile(file, Path.GetRelativePath(root, Path.GetFullPath(file)).Replace('\\', '/'));
                }
                else
                {
                    zip.CreateEntryFromFile(path, Path.GetFileName(path));
                }
            }
        }
    }
}
