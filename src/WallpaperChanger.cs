/*
 * Sets the desktop wallpaper through the Windows registry and user32's SystemParametersInfo,
 * mapping the program's five placements onto Windows' wallpaper styles.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Wall
{
    //壁紙の配置
    public enum WallpaperLocation
    {
        Center,
        Fill,
        Stretch,
        Side,
        Vertical
    }

    [Serializable()]
    public class WallpaperChanger                                   //壁紙設定クラス
    {
        /// <summary>
        /// Win32 SystemParametersInfo codes: the action sets the desktop wallpaper, and the two
        /// flags write the change to the user profile and broadcast it to other windows.
        /// </summary>
        const int SPI_SETDESKWALLPAPER = 20;
        const int SPIF_UPDATEINIFILE = 0x01;
        const int SPIF_SENDWININICHANGE = 0x02;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        //壁紙を設定
        public void SetWallpaper(string path, WallpaperLocation location)
        {
            // Windows' styles: Fill 10, Stretch 2, Center 0. Side and Vertical arrive rescaled as Center.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop");
            switch (location)
            {
                case WallpaperLocation.Fill: key.SetValue("WallpaperStyle", "10"); break;
                case WallpaperLocation.Stretch: key.SetValue("WallpaperStyle", "2"); break;
                default: key.SetValue("WallpaperStyle", "0"); break;
            }
            // Tiling is always switched off, so no placement repeats the image.
            key.SetValue("TileWallpaper", "0");
            key.Close();
            // The style values are written before this call, so the desktop picks them up together
            // with the new image.
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }
    }
}
