using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays in a fresh data folder, as a first start would
public static class Play
{
	public static string Fresh()
	{
		string path = Path.Combine(Path.GetTempPath(), "egbert-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
		UnityEngine.Random.InitState(1);
		return path;
	}
}
