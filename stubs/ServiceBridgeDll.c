/*
 * Stand-in for ServiceBridgeDll.dll, the Windows-only device bridge library that reads firmware
 * images and the phone on the USB cable. Here the phone is the text file phone.txt and an image is
 * a small text file, both "key=value" lines (see README.md); both are looked up beside this
 * library, which the build copies beside the program.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

#define RESULT_OK 0
#define RESULT_NO_DEVICE 50701
#define RESULT_INVALID_IMAGE 50706
#define RESULT_INVALID_IMAGE_PATH 50717
#define RESULT_ACCESS_DENIED 50309

/* Reads the value of key from a "key=value" file; returns 0 when the file cannot be opened. */
static int read_value(const char *path, const char *key, char *value, int size)
{
    char file[4096], line[1024];
    size_t keylen = strlen(key);
    FILE *fp;
    int i;

    /* The program joins paths with '\'. */
    snprintf(file, sizeof(file), "%s", path);
    for (i = 0; file[i]; i++)
        if (file[i] == '\\')
            file[i] = '/';
    if ((fp = fopen(file, "r")) == NULL)
        return 0;
    value[0] = '\0';
    while (fgets(line, sizeof(line), fp) != NULL)
    {
        if (strncmp(line, key, keylen) == 0 && line[keylen] == '=')
        {
            line[strcspn(line, "\r\n")] = '\0';
            snprintf(value, size, "%s", line + keylen + 1);
            break;
        }
    }
    fclose(fp);
    return 1;
}

static int read_phone(const char *key, char *value, int size)
{
    Dl_info info;
    char path[4096];
    char *slash;

    dladdr((void *)read_phone, &info);
    snprintf(path, sizeof(path), "%s", info.dli_fname);
    slash = strrchr(path, '/');
    strcpy(slash ? slash + 1 : path, "phone.txt");
    return read_value(path, key, value, size);
}

static int phone_attached(void)
{
    char attached[8];
    return read_phone("attached", attached, sizeof(attached)) && strcmp(attached, "1") == 0;
}

int GetPlatform(const char *imagePath, char *platform, int platformSize)
{
    if (platformSize > 0)
        platform[0] = '\0';
    if (!read_value(imagePath, "platform", platform, platformSize))
        return RESULT_INVALID_IMAGE_PATH;
    return platform[0] ? RESULT_OK : RESULT_INVALID_IMAGE;
}

int LoadPidinfo(const char *imagePath, char *pid, int pidSize, char *version, int versionSize)
{
    if (!read_value(imagePath, "pid", pid, pidSize) || !read_value(imagePath, "version", version, versionSize))
        return RESULT_INVALID_IMAGE_PATH;
    return (pid[0] && version[0]) ? RESULT_OK : RESULT_INVALID_IMAGE;
}

/* Reads the attached phone; the image path is not needed by the stand-in. */
int ReadPidinfo(const char *imagePath, char *pid, int pidSize, char *version, int versionSize)
{
    char access[8];

    (void)imagePath;
    pid[0] = version[0] = '\0';
    if (!phone_attached())
        return RESULT_NO_DEVICE;
    if (read_phone("access", access, sizeof(access)) && strcmp(access, "0") == 0)
        return RESULT_ACCESS_DENIED;
    read_phone("pid", pid, pidSize);
    read_phone("version", version, versionSize);
    return RESULT_OK;
}

/* The device's mode: 0 no phone, 1 normal mode, 2 download mode; family gets QC, NXP, MAR or NVD. */
int GetDeviceStatus(char *family, int familySize)
{
    char mode[16];

    family[0] = '\0';
    if (!phone_attached())
        return 0;
    read_phone("family", family, familySize);
    read_phone("mode", mode, sizeof(mode));
    return strcmp(mode, "download") == 0 ? 2 : 1;
}
