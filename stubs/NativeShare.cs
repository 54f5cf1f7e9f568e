// Stand-in for the device's share sheet (the NativeShare plug-in): prints what would be shared.
using System;

public class NativeShare
{
    string file, text;

    public NativeShare AddFile(string filePath)
    {
        file = filePath;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share() { Console.WriteLine("[share] " + text + " | " + file); }
}
