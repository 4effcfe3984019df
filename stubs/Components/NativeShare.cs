// Stand-in for the NativeShare plug-in (the system share sheet): records and prints what was shared.
using System;

public static class NativeShare
{
    // Stand-in only: the last share.
    public static string LastFilePath;
    public static string LastSubject;
    public static string LastText;
    public static bool LastIsImage;
    public static string LastAuthority;
    public static int ShareCount;

    public static void Share(string filePath, string subject, string text, bool isImage, string authority)
    {
        LastFilePath = filePath;
        LastSubject = subject;
        LastText = text;
        LastIsImage = isImage;
        LastAuthority = authority;
        ShareCount++;
        Console.WriteLine("Shared: " + filePath);
    }
}
