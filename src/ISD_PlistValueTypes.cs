/*
 * Kinds of value a property-list entry can hold.
 */
using System;
using UnityEngine;

public enum ISD_PlistValueTypes
{
	String,
	Integer,
	Float,
	Boolean,
	Array,
	Dictionary
}
