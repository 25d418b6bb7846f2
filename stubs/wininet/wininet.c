/* Stand-in for wininet.dll off Windows: only InternetGetConnectedState, which LicenseClient.IsOnline calls.
   Connected (INTERNET_CONNECTION_LAN) when a network interface other than loopback is up and running. */
#include <ifaddrs.h>
#include <net/if.h>
#include <stddef.h>

int InternetGetConnectedState(int *flags, int reserved)
{
	struct ifaddrs *list;
	struct ifaddrs *entry;
	int online = 0;
	(void)reserved;
	if (getifaddrs(&list) == 0)
	{
		for (entry = list; entry != NULL; entry = entry->ifa_next)
		{
			if ((entry->ifa_flags & IFF_UP) && (entry->ifa_flags & IFF_RUNNING) && !(entry->ifa_flags & IFF_LOOPBACK))
			{
				online = 1;
				break;
			}
		}
		freeifaddrs(list);
	}
	*flags = online ? 0x02 : 0;
	return online;
}
