/*
 * Declares the DebugType enumeration with six named debug categories.
 */
using UnityEngine;

// DebugType enumeration
public enum DebugType
{
	Console,
	Memory,
	System,	
	Screen,		
	Quality,	
	Environment
}
