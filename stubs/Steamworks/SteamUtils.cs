// Stand-in for Steamworks.NET's SteamUtils: the images Steam holds (avatars) and the Steam Deck check.
using System;

namespace Steamworks
{
    public static class SteamUtils
    {
        /// <summary>Throws while Steam is not initialised.</summary>
        public static bool IsSteamRunningOnSteamDeck()
        {
            SteamStandIn.RequireInit();
            return SteamStandIn.RunningOnSteamDeck;
        }

        /// <summary>False for an image handle Steam does not hold (0 is "no image").</summary>
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = 0;
            pnHeight = 0;
            if (!SteamStandIn.Initialized || !SteamStandIn.Images.TryGetValue(iImage, out SteamStandIn.Image image)) return false;
            pnWidth = image.Width;
            pnHeight = image.Height;
            return true;
        }

        /// <summary>Copies the image's RGBA bytes; false for an unknown image or a buffer smaller than the image.</summary>
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            if (!SteamStandIn.Initialized || !SteamStandIn.Images.TryGetValue(iImage, out SteamStandIn.Image image)) return false;
            if (pubDest == null || nDestBufferSize < image.Rgba.Length || pubDest.Length < image.Rgba.Length) return false;
            Array.Copy(image.Rgba, pubDest, image.Rgba.Length);
            return true;
        }
    }
}
