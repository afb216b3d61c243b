using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine, with its own folder for files and preferences.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected EngineTest()
	{
		Engine.Reset();
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		Console.SetOut(log);
	}

	/// <summary>Runs the calls under a culture whose decimal separator is a comma.</summary>
	protected static void WithCommaDecimals(Action calls)
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
		try { calls(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	public virtual void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		try { Directory.Delete(folder, true); } catch (IOException) { }
	}
}
