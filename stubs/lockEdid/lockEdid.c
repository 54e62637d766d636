/*
 * Stand-in for the native lockEdid.dll, built with gcc as liblockEdid.so beside the program.
 * getLockStatus(displayId) is 1 when the NVAPI stand-in's state folder (NVAPI_STUB_STATE, else
 * "nvapi-stub" in the temp folder) holds an EDID override "<display id>.edid" for that display,
 * else 0.
 */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

int getLockStatus(unsigned int displayId)
{
    char path[4096];
    const char *folder = getenv("NVAPI_STUB_STATE");
    if (folder != NULL && folder[0] != '\0')
    {
        snprintf(path, sizeof path, "%s/%u.edid", folder, displayId);
    }
    else
    {
        const char *tmp = getenv("TMPDIR");
        snprintf(path, sizeof path, "%s/nvapi-stub/%u.edid", tmp != NULL && tmp[0] != '\0' ? tmp : "/tmp", displayId);
    }
    return access(path, F_OK) == 0 ? 1 : 0;
}
