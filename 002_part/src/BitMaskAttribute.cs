/*
 * Marks a field for a property drawer and carries a caller-chosen type.
 */
using UnityEngine;
using System;

public class BitMaskAttribute : PropertyAttribute
{
	public System.Type propType;
	
	public BitMaskAttribute(System.Type aType)
	{
		propType = aType;
	}
}
