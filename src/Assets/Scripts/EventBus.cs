/*
 * Holds one multicast listener delegate; Kill is the only event type.
 */
using UnityEngine;
using System;

public class EventBus {

	public enum EventType{
		Kill
	}

	public Action<EventType, object> listeners;

	public EventBus ()
	{
	}
}
