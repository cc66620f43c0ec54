/*
 * Orders ComponentMemberList objects by their name field through the non-generic IComparer
 * interface.
 */
using UnityEngine;
using System.Collections;
using System;

public class ComponentMemberListComparer : IComparer {

	static ComponentMemberList l1;
	static ComponentMemberList l2;

	int IComparer.Compare(object a, object b) {
		l1 = (ComponentMemberList)a;
		l2 = (ComponentMemberList)b;
		return l1.name.CompareTo(l2.name);
	}
}
