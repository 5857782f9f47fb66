/*
 * Stand-in for the native Lasso engine (LassoEmbeddedDll), which can't be had here.
 * It holds only the functions that LassoDBObject calls, and works on plain files:
 *   master database: first line "LASSODB <major>.<minor>.<revision>", then its records;
 *   update package:  first line "LASSOUPD <from> <to>", then the records that it adds.
 * Paths come from Windows code: a backslash is taken as the folder separator.
 * It holds no access key and checks none. An update is written in 100 steps, about
 * 20 ms apart, so that its progress can be watched and cancelled.
 * Build: gcc -shared -fPIC -o libLassoEmbeddedDll.so LassoEmbeddedDll.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

enum {
    LASSO_DBUPDATESAMEVERSION = -140,
    LASSO_DBUPDATEINCOMPATIBLE = -110,
    LASSO_DBCORRUPT = -80,
    LASSO_MEMERROR = -40,
    LASSO_NULLPOINTER = -30,
    LASSO_IOERROR = -20,
    LASSO_OK = 0,
    LASSO_DBUPDATEINPROGRESS = 2,
    LASSO_UPDATEABORTED = 3
};

typedef struct {
    char *path;
    int version[3];
    volatile int abort;
} LassoDb;

typedef void (*UpdateProgressCallback)(int status, int progress);

int GetLassoSAKLength(void) { return 0; }

int GetLassoSAK(void *buffer, int size) { (void)buffer; (void)size; return 1; }

/* A copy of a Windows path with '/' for each backslash. */
static char *unix_path(const char *path)
{
    char *copy = strdup(path), *p;
    for (p = copy; p != NULL && *p != '\0'; p++) {
        if (*p == '\\') *p = '/';
    }
    return copy;
}

/* Reads a whole file; *body points past its first line, the header, copied to header. */
static int read_file(const char *path, char *header, size_t headerSize, char **data, char **body, size_t *bodySize)
{
    char *name = unix_path(path), *nl;
    FILE *f = (name != NULL) ? fopen(name, "rb") : NULL;
    long size;
    free(name);
    if (f == NULL) return LASSO_IOERROR;
    if (fseek(f, 0, SEEK_END) != 0 || (size = ftell(f)) < 0 || fseek(f, 0, SEEK_SET) != 0) { fclose(f); return LASSO_IOERROR; }
    *data = malloc((size_t)size + 1);
    if (*data == NULL) { fclose(f); return LASSO_MEMERROR; }
    if (fread(*data, 1, (size_t)size, f) != (size_t)size) { fclose(f); free(*data); return LASSO_IOERROR; }
    fclose(f);
    (*data)[size] = '\0';
    nl = strchr(*data, '\n');
    if (nl == NULL || (size_t)(nl - *data) >= headerSize) { free(*data); return LASSO_DBCORRUPT; }
    memcpy(header, *data, (size_t)(nl - *data));
    header[nl - *data] = '\0';
    *body = nl + 1;
    *bodySize = (size_t)size - (size_t)(*body - *data);
    return LASSO_OK;
}

int LassoStartup(const char *fileName, int maxRam, const unsigned char *key, LassoDb **handle)
{
    char header[256], *data, *body;
    size_t bodySize;
    int v[3], end = 0, result;
    (void)maxRam; (void)key;
    if (fileName == NULL || handle == NULL) return LASSO_NULLPOINTER;
    *handle = NULL;
    result = read_file(fileName, header, sizeof header, &data, &body, &bodySize);
    if (result != LASSO_OK) return result;
    free(data);
    if (sscanf(header, "LASSODB %d.%d.%d%n", &v[0], &v[1], &v[2], &end) != 3 || header[end] != '\0') return LASSO_DBCORRUPT;
    *handle = calloc(1, sizeof(LassoDb));
    if (*handle == NULL || ((*handle)->path = unix_path(fileName)) == NULL) { free(*handle); *handle = NULL; return LASSO_MEMERROR; }
    memcpy((*handle)->version, v, sizeof v);
    return LASSO_OK;
}

int LassoShutdown(LassoDb *handle)
{
    if (handle == NULL) return LASSO_NULLPOINTER;
    free(handle->path);
    free(handle);
    return LASSO_OK;
}

int LassoDbVersion(LassoDb *handle, int *major, int *minor, int *revision)
{
    if (handle == NULL || major == NULL || minor == NULL || revision == NULL) return LASSO_NULLPOINTER;
    *major = handle->version[0];
    *minor = handle->version[1];
    *revision = handle->version[2];
    return LASSO_OK;
}

int LassoAsyncAbortDbUpdate(LassoDb *handle)
{
    if (handle == NULL) return LASSO_NULLPOINTER;
    handle->abort = 1;
    return LASSO_OK;
}

int LassoAsyncDbUpdate(LassoDb *handle, const char *updateFile, UpdateProgressCallback callback)
{
    char header[256], masterHeader[256], *master, *masterBody, *update, *updateBody, *tmpPath;
    size_t masterSize, updateSize, total, done = 0, end;
    int from[3], to[3], n = 0, step, result;
    FILE *out;
    if (handle == NULL || updateFile == NULL) return LASSO_NULLPOINTER;

    result = read_file(updateFile, header, sizeof header, &update, &updateBody, &updateSize);
    if (result != LASSO_OK) return result;
    if (sscanf(header, "LASSOUPD %d.%d.%d %d.%d.%d%n", &from[0], &from[1], &from[2], &to[0], &to[1], &to[2], &n) != 6 || header[n] != '\0') { free(update); return LASSO_DBCORRUPT; }
    if (memcmp(to, handle->version, sizeof to) == 0) { free(update); return LASSO_DBUPDATESAMEVERSION; }
    if (memcmp(from, handle->version, sizeof from) != 0) { free(update); return LASSO_DBUPDATEINCOMPATIBLE; }

    result = read_file(handle->path, masterHeader, sizeof masterHeader, &master, &masterBody, &masterSize);
    if (result != LASSO_OK) { free(update); return result; }
    tmpPath = malloc(strlen(handle->path) + 5);
    if (tmpPath == NULL) { free(update); free(master); return LASSO_MEMERROR; }
    sprintf(tmpPath, "%s.tmp", handle->path);
    out = fopen(tmpPath, "wb");
    if (out == NULL) { result = LASSO_IOERROR; goto done; }

    fprintf(out, "LASSODB %d.%d.%d\n", to[0], to[1], to[2]);
    total = masterSize + updateSize;
    for (step = 1; step <= 100; step++) {
        if (handle->abort) { result = LASSO_UPDATEABORTED; break; }
        /* The records of the master, then those of the package, up to this step's share. */
        for (end = total * (size_t)step / 100; done < end; done++) {
            fputc(done < masterSize ? masterBody[done] : updateBody[done - masterSize], out);
        }
        if (callback != NULL) callback(LASSO_DBUPDATEINPROGRESS, step);
        usleep(20000);
    }
    if (result == LASSO_OK && handle->abort) result = LASSO_UPDATEABORTED;
    if (fclose(out) != 0 && result == LASSO_OK) result = LASSO_IOERROR;
    /* The master is replaced only by a complete file. */
    if (result == LASSO_OK && rename(tmpPath, handle->path) != 0) result = LASSO_IOERROR;
    if (result != LASSO_OK) remove(tmpPath);
    else memcpy(handle->version, to, sizeof to);
done:
    free(tmpPath);
    free(update);
    free(master);
    return result;
}
