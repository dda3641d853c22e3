using UnityEngine;

namespace PygmyMonkey.GifCreator
{
    /// <summary>
    /// Interface to help different set of image format when using Gif Creator API.
    /// </summary>
    public interface ITexture
    {
        /// <summary>
        /// Director the buffer data will be written to a file.
        /// </summary>
        void Flush();

        /// <summary>
        /// Required for format like RGB16/RGB24.  
        /// Since GIF only support 8 bits per pixel, also convert a 16/24 bits image into 8 bits (by selecting each pixel to the closest possible value).
        /// </summary>
        void Convert(RecorderParameters parameters);

        /// <summary>
        /// Return the data as a 32 bits texture
        /// </summary>
        Texture2D GetTexture2D();
    }
}
