/*
 * Lists gesture kinds, each a distinct bit, so values can be OR-ed together.
 */
using UnityEngine;

public enum GestureType 
{
	Swipe		= (1 << 0),
	DoubleSwipe		= (1 << 1),
	TrippleSwipe	= (1 << 2),
	Pinch		= (1 << 3),
	Tap			= (1 << 4)
}
