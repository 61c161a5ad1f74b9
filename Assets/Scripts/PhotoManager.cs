using UnityEngine;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;
using MiteVia;

/// <summary>
/// Photo upload: BrowseImage opens the phone's gallery; the picked image is compressed and
/// stored as GameGlobal.GetTexture2D reads it back (a JSON byte array of the GZip of the image
/// file) and sent with PK_Photo_Add, whose reply adds it to the player's photos.
/// </summary>
public class PhotoManager : MonoBehaviour
{
    public void BrowseImage()
    {
        PhotoGallery.PickImage(OnPicked);
    }

    void OnPicked(byte[] picture)
    {
        MemoryStream output = new MemoryStream();
        using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
        {
            zip.Write(picture, 0, picture.Length);
        }
        PK_Photo_Add_MiteVia_CMD cmd = new PK_Photo_Add_MiteVia_CMD();
        cmd.PhotoStr = JsonConvert.SerializeObject(output.ToArray());
        Global.Send(cmd, true);
    }
}
