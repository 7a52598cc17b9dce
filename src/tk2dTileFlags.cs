/*
 * Combinable bit flags: FlipX, FlipY and Rot90 are single bits 24, 25 and 26, and zero means None.
 */
using System;

[Flags]
public enum tk2dTileFlags : int
{
	None	= 0,
	FlipX   = 16777216,
	FlipY   = 33554432,
	Rot90   = 67108864,
}
