namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Bytes of one pixel; Bytes4 is one BGRA pixel (a 32-bit palette entry).
    /// </summary>
    public enum BytesPerPixel
    {
        Bytes1 = 1,
        Bytes2 = 2,
        Bytes3 = 3,
        Bytes4 = 4
    }
}
