// Stands in for the phone's photo gallery picker (the native plugin behind PhotoManager): it gives
// the picture that a test's own call or the run's setting put in Picture; none by default.
using System;

public static class PhotoGallery
{
    /// <summary> Image file bytes (PNG/JPG) the gallery hands out; null = the user picks nothing. </summary>
    public static byte[] Picture;

    public static void PickImage(Action<byte[]> onPicked)
    {
        if (Picture != null)
        {
            onPicked(Picture);
        }
    }
}
