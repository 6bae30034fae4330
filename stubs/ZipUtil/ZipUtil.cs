// Stand-in for the ZipUtil native plug-in: unzips an archive into a folder with System.IO.Compression.
using System.IO.Compression;

public static class ZipUtil
{
	public static void Unzip (string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory (zipFilePath, location, true);
	}
}
