// Stand-in for the SDK's SpecificFunction: its connect event, which nothing raises here.
using System;

public static class SpecificFunction
{
	public static event Action connectSuccessAction;
}
