// Stand-in for NGUI's EventDelegate: a target's method named by a string, called without arguments, and the Set/Execute helpers for lists of them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	// Calls the target's method (public or not, declared on its class or a base class).
	// Returns false when the target is gone or has no such method.
	public bool Execute() {
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = target.GetType(); type != null; type = type.BaseType) {
			MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
			if (method != null) {
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				return true;
			}
		}
		Debug.Log("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
		return false;
	}

	// Makes del the list's only delegate; a null del just empties the list.
	public static void Set(List<EventDelegate> list, EventDelegate del) {
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	// Runs every delegate of the list, in order; a delegate may change the list meanwhile.
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; i++) {
			if (copy[i] != null) copy[i].Execute();
		}
	}
}
