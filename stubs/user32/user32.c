/* user32 stand-in: RegisterWindowMessageW for the notifier (SmartNotifier) under Mono on Linux, where user32.dll
 * does not exist. Mapped for SmartNotifier.exe by the dllmap in SmartNotifier/App.config; built
 * into bin/libuser32.so by SmartNotifier.csproj (gcc).
 *
 * As on Windows, a registered message name gets one id in 0xC000-0xFFFF that stays the same for every
 * later call, names are compared without regard to case, and an empty name gives 0. The id comes from
 * a hash of the name, so another process registering the same name gets the same id; a name whose
 * hash meets an id already taken in this process moves on to the next free one. Mono passes the name
 * of a CharSet.Auto import as UTF-8 here. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define FIRST_ID 0xC000u
#define ID_COUNT 0x4000u

static char *names[ID_COUNT];

uint32_t RegisterWindowMessageW(const char *name)
{
    uint32_t hash = 2166136261u;
    const unsigned char *p;
    if (name == NULL || *name == '\0') return 0;
    for (p = (const unsigned char *)name; *p; p++)
        hash = (hash ^ (uint32_t)(*p >= 'A' && *p <= 'Z' ? *p + 32 : *p)) * 16777619u;
    for (uint32_t i = 0; i < ID_COUNT; i++)
    {
        uint32_t slot = (hash + i) % ID_COUNT;
        if (names[slot] == NULL) names[slot] = strdup(name);
        if (strcasecmp(names[slot], name) == 0) return FIRST_ID + slot;
    }
    return 0;
}
