// Stand-in for iTween, the tween library: MoveTo moves the object to the given x at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = Equals(args["islocal"], true);
		var position = local ? target.transform.localPosition : target.transform.position;
		position.x = Convert.ToSingle(args["x"]);
		if (local) {
			target.transform.localPosition = position;
		} else {
			target.transform.position = position;
		}
	}
}
