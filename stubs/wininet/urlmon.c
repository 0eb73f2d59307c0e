/*
 * Stand-in for Windows' urlmon.dll, which this machine lacks: UrlMkSetSessionOption, which
 * Library.Api.ApiInvoke.ChangeUserAgent calls, keeping the user agent for this process.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define URLMON_OPTION_USERAGENT 0x10000001
#define S_OK 0
#define E_INVALIDARG ((int32_t)0x80070057)

static char *user_agent;

int32_t UrlMkSetSessionOption(uint32_t option, const char *buffer, uint32_t length, uint32_t reserved)
{
    (void)reserved;
    if (option != URLMON_OPTION_USERAGENT || !buffer)
        return E_INVALIDARG;
    free(user_agent);
    user_agent = malloc(length + 1);
    memcpy(user_agent, buffer, length);
    user_agent[length] = 0;
    return S_OK;
}
