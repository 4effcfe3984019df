// Stand-in for the NativeShare plug-in (the system share sheet): records and prints what was shared.
using System;

public static class NativeShare
{
    // Stand-in only: the last file shared, and how many shares there were.
    public static string LastFilePath;
    public static int ShareCount;

    public static void Share(string filePath, string subject, string text, bool isImage, string authority)
    {
        LastFilePath = filePath;
        ShareCount++;
        Console.WriteLine("Shared: " + filePath);
    }
}
