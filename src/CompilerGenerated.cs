using System;

// The types that UnityScript generates for the scripts' function values.
public sealed class CompilerGenerated
{
	// A function() value, as Gamestats takes its callbacks.
	public delegate void p();
}
