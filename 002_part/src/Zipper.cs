/*
 * Packs a world folder into one zip file for the cloud store, and unpacks it again.
 */
using System.IO;
using System.IO.Compression;

public static class Zipper
{
	public static void ZipFolder(string zipPath, string folderPath)
	{
		if (File.Exists(zipPath)) File.Delete(zipPath);
		ZipFile.CreateFromDirectory(folderPath, zipPath);
	}

	public static void UnzipFolder(string zipPath, string folderPath)
	{
		Directory.CreateDirectory(folderPath);
		ZipFile.ExtractToDirectory(zipPath, folderPath, true);
	}
}
