/*
 * Event data that carries the Style2 instance concerned, fixed at construction.
 */
using System;
using C1.Win.List;

internal class StyleEventArgs : EventArgs
{
	internal StyleEventArgs(Style2 style)
	{
		Style = style;
	}
	
	internal readonly Style2 Style;
}
