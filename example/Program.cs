// The start: boots the app in the example host and reads commands from standard input until they
// end (see Host.cs). Settings:
//   --prefs FILE        where saved data is kept (default prefs.txt)
//   --screen WxH        screen size in pixels (default 1024x768)
//   --network MODE      wifi, carrier or none (default wifi)
//   --seed N            random seed (default 1)
using System;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		string prefs = "prefs.txt";
		int width = 1024, height = 768, seed = 1;
		NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string value = args [i + 1];
			switch (args [i])
			{
			case "--prefs":
				prefs = value;
				break;
			case "--screen":
				string[] size = value.Split ('x');
				width = int.Parse (size [0]);
				height = int.Parse (size [1]);
				break;
			case "--network":
				network = value == "none" ? NetworkReachability.NotReachable
					: value == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork
					: NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "--seed":
				seed = int.Parse (value);
				break;
			default:
				Console.Error.WriteLine ("unknown setting " + args [i]);
				return 2;
			}
		}

		Host host = new Host (prefs, width, height, network, seed, true);
		string line;
		while (!host.quit && (line = Console.ReadLine ()) != null)
			host.Run (line);
		host.Close ();
		return 0;
	}
}
