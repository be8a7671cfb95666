/*
 * Numbers seven tags from one to seven, one for arrays, one for classes and five for kinds of
 * value.
 */
using System;
using UnityEngine;

namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}

}
