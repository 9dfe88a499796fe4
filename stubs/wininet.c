/* Stand-in for WinINet's InternetGetConnectedState on Linux, where winInet.dll can't be had.
 * Built into libwinInet.so, where Mono looks for [DllImport("winInet.dll")]. Reports a LAN
 * connection (flag 2) when a network interface other than loopback is up and running. */
#include <stddef.h>
#include <ifaddrs.h>
#include <net/if.h>

int InternetGetConnectedState(int *flags, int reserved)
{
    struct ifaddrs *list, *ifa;
    int online = 0;
    if (getifaddrs(&list) == 0)
    {
        for (ifa = list; ifa != NULL; ifa = ifa->ifa_next)
        {
            if ((ifa->ifa_flags & IFF_UP) && (ifa->ifa_flags & IFF_RUNNING) && !(ifa->ifa_flags & IFF_LOOPBACK))
            {
                online = 1;
            }
        }
        freeifaddrs(list);
    }
    *flags = online ? 2 : 0;
    return online;
}
