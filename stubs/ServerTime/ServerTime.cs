// Stand-in for ServerTime, the game's server clock service: the time of this machine.
using System;

public class ServerTime
{
	public static readonly ServerTime Instance = new ServerTime();

	public bool syncTimeFlag = true;

	public DateTime GetTime()
	{
		return DateTime.Now;
	}
}
