/*
 * Stand-in for Windows' setupapi.dll (not on this machine): the five entry points that
 * SelvoNia.EVRIMEXFinder declares, in the form it calls them, listing the present devices of the
 * class "Ports". Built as libsetupapi.so, which Mono loads for setupapi.dll.
 *
 * The present ports are the links "comN" in the folder named by COMPORTS_DIR whose target exists;
 * the friendly name of each is its link target followed by " (COMn)". As on Windows, a device set's
 * handle is an address, and a device record must give this platform's size in cbSize.
 */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define SPDRP_DEVICEDESC   0x00000000
#define SPDRP_FRIENDLYNAME 0x0000000C
#define MAX_SETS 16
#define MAX_PORTS 64

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;

typedef struct { int number; char target[512]; } port;

typedef struct { uint32_t cbSize; GUID ClassGuid; uint32_t DevInst; uintptr_t Reserved; } SP_DEVINFO_DATA;

typedef struct {
    int used;
    int count;
    int current;
    port ports[MAX_PORTS];
} device_set;

static const GUID ports_guid = { 0x4D36E978, 0xE325, 0x11CE, { 0xBF, 0xC1, 0x08, 0x00, 0x2B, 0xE1, 0x03, 0x18 } };
static device_set sets[MAX_SETS];

int SetupDiClassGuidsFromNameA(const char *class_name, GUID *guids, uint32_t size, uint32_t *required)
{
    if (strcasecmp(class_name, "Ports") != 0) {
        *required = 0;
        return 0;
    }
    *required = 1;
    if (size < 1)
        return 0;
    guids[0] = ports_guid;
    return 1;
}

static int by_number(const void *a, const void *b)
{
    return ((const port *)a)->number - ((const port *)b)->number;
}

intptr_t SetupDiGetClassDevsA(const GUID *guid, uint32_t enumerator, void *window, uint32_t flags)
{
    const char *dir = getenv("COMPORTS_DIR");
    char link[4096];
    struct dirent *entry;
    struct stat target;
    device_set *set;
    DIR *folder;
    int handle, number;
    ssize_t n;

    if (memcmp(guid, &ports_guid, sizeof ports_guid) != 0)
        return -1;
    for (handle = 0; handle < MAX_SETS && sets[handle].used; handle++)
        ;
    if (handle == MAX_SETS)
        return -1;
    set = &sets[handle];
    memset(set, 0, sizeof *set);
    set->used = 1;

    folder = (dir != NULL && *dir != '\0') ? opendir(dir) : NULL;
    while (folder != NULL && set->count < MAX_PORTS && (entry = readdir(folder)) != NULL) {
        char rest;
        if (sscanf(entry->d_name, "com%d%c", &number, &rest) != 1)
            continue;
        snprintf(link, sizeof link, "%s/%s", dir, entry->d_name);
        n = readlink(link, set->ports[set->count].target, sizeof set->ports[0].target - 1);
        if (n < 0 || stat(link, &target) != 0)
            continue;
        set->ports[set->count].target[n] = '\0';
        set->ports[set->count++].number = number;
    }
    if (folder != NULL)
        closedir(folder);
    qsort(set->ports, set->count, sizeof set->ports[0], by_number);
    return (intptr_t)set;
}

static device_set *find_set(intptr_t handle)
{
    uintptr_t offset = (uintptr_t)handle - (uintptr_t)sets;

    if (offset >= sizeof sets || offset % sizeof sets[0] != 0 || !sets[offset / sizeof sets[0]].used)
        return NULL;
    return &sets[offset / sizeof sets[0]];
}

static int sized(const SP_DEVINFO_DATA *device_info)
{
    return device_info != NULL && device_info->cbSize == sizeof *device_info;
}

int SetupDiEnumDeviceInfo(intptr_t handle, uint32_t index, SP_DEVINFO_DATA *device_info)
{
    device_set *set = find_set(handle);

    if (set == NULL || !sized(device_info) || index >= (uint32_t)set->count)
        return 0;
    set->current = (int)index;
    return 1;
}

int SetupDiGetDeviceRegistryPropertyA(intptr_t handle, SP_DEVINFO_DATA *device_info, uint32_t property,
                                      uint32_t data_type, char *buffer, uint32_t size, void *required)
{
    device_set *set = find_set(handle);

    if (set == NULL || !sized(device_info) || set->current >= set->count || size == 0)
        return 0;
    if (property == SPDRP_FRIENDLYNAME)
        snprintf(buffer, size, "%s (COM%d)", set->ports[set->current].target, set->ports[set->current].number);
    else if (property == SPDRP_DEVICEDESC)
        snprintf(buffer, size, "Communications Port");
    else
        return 0;
    return 1;
}

int SetupDiDestroyDeviceInfoList(intptr_t handle)
{
    device_set *set = find_set(handle);

    if (set == NULL)
        return 0;
    set->used = 0;
    return 1;
}
