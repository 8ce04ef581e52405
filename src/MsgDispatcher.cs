/*
 * Maps each event name to a list of delegates and calls them in registration order when a Message
 * with that name is dispatched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MsgDispatcher
{
	private Hashtable listers = new Hashtable ();

	public MsgDispatcher ()
	{

	}

	public void addListener (string eventName, Function func)
	{
		if (listers [eventName] == null) {
			listers [eventName] = new ArrayList ();
		}

		ArrayList eventLister = listers [eventName] as ArrayList;

		// Delegate equality means the same method on the same target is added only once per event.
		if (!eventLister.Contains (func)) {
			eventLister.Add (func);
			listers [eventName] = eventLister;
		}
	}

	public void removeListener (string eventName, Function func)
	{
		if (listers [eventName] != null) {
			ArrayList eventLister = listers [eventName] as ArrayList;

			eventLister.Remove (func);

			// Drops the name once its last listener is gone, so dispatch finds no list for it.
			if (eventLister.Count == 0) {
				listers.Remove (eventName);
			} else {
				listers [eventName] = eventLister;
			}
		}
	}

	public void removeAll ()
	{
		listers.Clear ();
	}

	public void dispatch (Message msg)
	{
		// Unknown names are ignored. An exception thrown by a listener stops the listeners after
		// it.
		if (listers [msg.name] != null) {
			// A copy, so that a listener may remove itself while the event is dispatched.
			ArrayList eventLister = new ArrayList (listers [msg.name] as ArrayList);

			for (int i = 0; i < eventLister.Count; i++) {
				Function func = eventLister [i] as Function;
				func (msg);
			}
		}
	}

	public delegate void Function (Message msg);
}
