/*
 * Stand-in for Windows' wininet.dll, which this machine lacks: the cookie calls that
 * Library.Api.ApiInvoke makes, on an in-process cookie store keyed by the URL's host.
 * Strings are UTF-16, as Mono passes them for CharSet.Unicode; the W-suffixed names are the
 * ones Mono looks up.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>

typedef uint16_t wchar16;

#define INTERNET_COOKIE_HTTPONLY 0x2000

struct cookie {
    wchar16 *host, *name, *value;
    int flags;
    struct cookie *next;
};

static struct cookie *cookies;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static size_t len16(const wchar16 *s, wchar16 stop)
{
    size_t n = 0;
    while (s[n] && s[n] != stop)
        n++;
    return n;
}

static wchar16 *copy16(const wchar16 *s, size_t n)
{
    wchar16 *d = malloc((n + 1) * sizeof(wchar16));
    for (size_t i = 0; i < n; i++)
        d[i] = s[i];
    d[n] = 0;
    return d;
}

static int equal16(const wchar16 *a, const wchar16 *b)
{
    while (*a && *a == *b)
        a++, b++;
    return *a == *b;
}

/* The host of "scheme://host[:port][/path]", lower-cased. */
static wchar16 *host_of(const wchar16 *url)
{
    const wchar16 *p = url;
    for (; *p; p++)
        if (p[0] == ':' && p[1] == '/' && p[2] == '/') {
            url = p + 3;
            break;
        }
    size_t n = 0;
    while (url[n] && url[n] != '/' && url[n] != ':' && url[n] != '?' && url[n] != '#')
        n++;
    wchar16 *host = copy16(url, n);
    for (size_t i = 0; i < n; i++)
        if (host[i] >= 'A' && host[i] <= 'Z')
            host[i] += 'a' - 'A';
    return host;
}

/* Stores name=value for the URL's host; the value ends at its first ';'. */
int InternetSetCookieExW(const wchar16 *url, const wchar16 *name, const wchar16 *data, int flags, void *reserved)
{
    (void)reserved;
    if (!url || !name || !data)
        return 0;
    wchar16 *host = host_of(url);
    if (!*host) {
        free(host);
        return 0;
    }
    pthread_mutex_lock(&lock);
    struct cookie *c = cookies;
    while (c && !(equal16(c->host, host) && equal16(c->name, name)))
        c = c->next;
    if (c) {
        free(host);
        free(c->value);
    } else {
        c = calloc(1, sizeof *c);
        c->host = host;
        c->name = copy16(name, len16(name, 0));
        c->next = cookies;
        cookies = c;
    }
    c->value = copy16(data, len16(data, ';'));
    c->flags = flags;
    pthread_mutex_unlock(&lock);
    return 1;
}

int InternetSetCookieW(const wchar16 *url, const wchar16 *name, const wchar16 *data)
{
    return InternetSetCookieExW(url, name, data, 0, 0);
}

/*
 * "name=value; name2=value2" for the URL's host, oldest first. A buffer smaller than that and
 * its terminator gives FALSE and the size needed, in characters; no cookie gives FALSE.
 * HttpOnly cookies come only with INTERNET_COOKIE_HTTPONLY.
 */
int InternetGetCookieExW(const wchar16 *url, const wchar16 *name, wchar16 *data, uint32_t *size, int flags, void *reserved)
{
    (void)name;
    (void)reserved;
    if (!url || !size)
        return 0;
    wchar16 *host = host_of(url);
    pthread_mutex_lock(&lock);
    struct cookie *found[256];
    size_t count = 0, needed = 0;
    for (struct cookie *c = cookies; c && count < 256; c = c->next)
        if (equal16(c->host, host) && (!(c->flags & INTERNET_COOKIE_HTTPONLY) || (flags & INTERNET_COOKIE_HTTPONLY))) {
            found[count++] = c;
            needed += (count > 1 ? 2 : 0) + len16(c->name, 0) + 1 + len16(c->value, 0);
        }
    int ok = 0;
    if (count > 0 && (!data || *size < needed + 1)) {
        *size = needed + 1;
    } else if (count > 0) {
        wchar16 *out = data;
        while (count-- > 0) {
            const struct cookie *c = found[count];
            for (const wchar16 *s = c->name; *s; s++)
                *out++ = *s;
            *out++ = '=';
            for (const wchar16 *s = c->value; *s; s++)
                *out++ = *s;
            if (count > 0) {
                *out++ = ';';
                *out++ = ' ';
            }
        }
        *out = 0;
        *size = needed;
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    free(host);
    return ok;
}

int InternetClearAllPerSiteCookieDecisions(void)
{
    return 1;
}
