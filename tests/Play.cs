using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A run of the program in the example host, with its own prefs file.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string prefs;
	public Host host;

	public Play (string prefs = null, NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork, int width = 1024, int height = 768)
	{
		this.prefs = prefs ?? Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid () + ".txt");
		host = new Host (this.prefs, width, height, network);
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	public string Do (params string[] commands)
	{
		int start = host.log.Length;
		foreach (string command in commands)
			Assert.True (host.Run (command), command);
		return host.log.ToString (start, host.log.Length - start);
	}

	public void Dispose ()
	{
		Assert.Equal (0, Engine.errors);
		File.Delete (prefs);
	}
}
