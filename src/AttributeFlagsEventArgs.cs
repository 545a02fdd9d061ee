/*
 * Event data that carries a single AttributeFlags value in a public, writable field.
 */
using System;
using C1.Win.List;
using C1.Win.List.Styles;

internal class AttributeFlagsEventArgs : EventArgs
{
	internal AttributeFlagsEventArgs(AttributeFlags af)
	{
		Flags = af;
	}
								   
	internal AttributeFlags Flags;
}
