/*
 * Picks a random port from 10000 to 44999 that no active TCP listener uses, retrying until it
 * finds a free one.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace ComBusinessLayer.AIBusiness.Evdaren;

public class AiTools
{
	public static int GetRandomPort()
	{
		Random random = new();
		int port = random.Next(10000, 45000);
		while (IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port == port))
		{
			port = random.Next(10000, 45000);
		}

		return port;
	}
}
