// The program's start: the host that Unity would be. It builds each scene in code, runs the frame loop and
// takes typed commands on standard input, one a line (see Host.Command).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Host.Command(line);
	}
}
