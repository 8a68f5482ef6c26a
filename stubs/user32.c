/* Stand-in for the Windows desktop (user32.dll), which this machine lacks; built as libuser32.so.
   SystemParametersInfo(SPI_SETDESKWALLPAPER) prints "wallpaper: <path>" and, where WALL_DESKTOP
   names a file, copies the image there, as Windows keeps its own copy of the wallpaper. */
#include <stdio.h>
#include <stdlib.h>

#define SPI_SETDESKWALLPAPER 20

int SystemParametersInfo(unsigned int action, unsigned int param, const char *path, unsigned int flags)
{
    const char *desktop = getenv("WALL_DESKTOP");
    FILE *in, *out;
    char buf[8192];
    size_t n;

    if (action != SPI_SETDESKWALLPAPER || (in = fopen(path, "rb")) == NULL)
        return 0;
    printf("wallpaper: %s\n", path);
    fflush(stdout);
    if (desktop && *desktop && (out = fopen(desktop, "wb")) != NULL) {
        while ((n = fread(buf, 1, sizeof buf, in)) > 0)
            fwrite(buf, 1, n, out);
        fclose(out);
    }
    fclose(in);
    return 1;
}
