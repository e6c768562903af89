/* Stand-in for the native speech-scoring SDK library "aiengine" (the SDK is not rebuilt here): a session
   measures the fed 16-bit mono PCM and, at stop, reports the measures as JSON through the callback. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define AIOPT_GET_SN 6

typedef int (*aiengine_callback)(const void *usrdata, const char *id, int type, const void *message, int size);

struct aiengine
{
    aiengine_callback callback;
    const void *usrdata;
    char id[64];
    long bytes, samples;
    double sumsq;
    int peak, pending, low; /* pending: low holds the first byte of a sample */
};

static unsigned counter;

struct aiengine *aiengine_new(const char *cfg)
{
    return cfg && *cfg ? calloc(1, sizeof(struct aiengine)) : NULL;
}

int aiengine_delete(struct aiengine *engine)
{
    if (!engine)
        return -1;
    free(engine);
    return 0;
}

int aiengine_start(struct aiengine *engine, const char *param, char *id, aiengine_callback callback, const void *usrdata)
{
    if (!engine)
        return -1;
    memset(engine, 0, sizeof *engine);
    engine->callback = callback;
    engine->usrdata = usrdata;
    snprintf(engine->id, sizeof engine->id, "%lx%05x%08x", (long)time(NULL), getpid() & 0xfffff, __sync_add_and_fetch(&counter, 1));
    if (id)
        strcpy(id, engine->id);
    return 0;
}

int aiengine_feed(struct aiengine *engine, const void *data, int size)
{
    const unsigned char *p = data;
    if (!engine || !engine->callback || (size > 0 && !p))
        return -1;
    engine->bytes += size > 0 ? size : 0;
    for (int i = 0; i < size; i++)
    {
        if (!engine->pending)
        {
            engine->low = p[i];
            engine->pending = 1;
            continue;
        }
        int s = (short)(engine->low | p[i] << 8);
        engine->pending = 0;
        engine->samples++;
        engine->sumsq += (double)s * s;
        if (abs(s) > engine->peak)
            engine->peak = abs(s);
    }
    return 0;
}

int aiengine_stop(struct aiengine *engine)
{
    if (!engine || !engine->callback)
        return -1;
    double rms = engine->samples ? sqrt(engine->sumsq / engine->samples) / 32768 : 0;
    double overall = rms > 0 ? (20 * log10(rms) + 60) * 100 / 60 : 0;
    overall = overall < 0 ? 0 : overall > 100 ? 100 : overall;
    char msg[512];
    int n = snprintf(msg, sizeof msg - 3,
        "{\"recordId\":\"%s\",\"result\":{\"bytes\":%ld,\"samples\":%ld,\"duration\":%ld,\"rms\":%.4f,\"peak\":%.4f,\"overall\":%.1f}}",
        engine->id, engine->bytes, engine->samples, engine->samples * 1000 / 16000, rms, engine->peak / 32768.0, overall);
    memcpy(msg + n, "\0\1\2", 3);
    aiengine_callback callback = engine->callback;
    engine->callback = NULL;
    callback(engine->usrdata, engine->id, 1, msg, n + 3);
    return 0;
}

int aiengine_cancel(struct aiengine *engine)
{
    if (!engine)
        return -1;
    engine->callback = NULL;
    return 0;
}

/* Finds "key" : "value" in the JSON text; the value's start and length. */
static const char *find_value(const char *json, const char *key, int *len)
{
    const char *p = strstr(json, key), *end;
    if (!p)
        return NULL;
    p += strlen(key);
    while (*p == ' ' || *p == ':' || *p == '\t' || *p == '\r' || *p == '\n')
        p++;
    if (*p != '"' || !(end = strchr(++p, '"')))
        return NULL;
    *len = (int)(end - p);
    return p;
}

int aiengine_opt(struct aiengine *engine, int opt, char *data, int size)
{
    int alen, slen;
    if (opt != AIOPT_GET_SN || !data || size <= 0 || !memchr(data, 0, size))
        return -1;
    const char *app = find_value(data, "\"appKey\"", &alen), *secret = find_value(data, "\"secretKey\"", &slen);
    if (!app || !secret)
        return -1;
    /* 64-bit FNV-1a over appKey, a zero byte and secretKey, three times in a row
       (later passes mix every byte): 64 bits of the second pass and 32 of the third. */
    unsigned long long h[3], x = 14695981039346656037ull;
    for (int pass = 0; pass < 3; pass++)
    {
        for (int i = 0; i <= alen + slen; i++)
            x = (x ^ (i < alen ? (unsigned char)app[i] : i == alen ? 0 : (unsigned char)secret[i - alen - 1])) * 1099511628211ull;
        h[pass] = x;
    }
    return snprintf(data, size, "{\"serialnumber\":\"%016llx%08llx\"}", h[1], h[2] >> 32) < size ? 0 : -1;
}

int aiengine_get_device_id(char *device_id)
{
    char host[256] = "";
    unsigned h = 2166136261u;
    if (!device_id)
        return -1;
    gethostname(host, sizeof host - 1);
    for (const char *p = host; *p; p++)
        h = (h ^ (unsigned char)*p) * 16777619u;
    sprintf(device_id, "%08x", h);
    return 0;
}
