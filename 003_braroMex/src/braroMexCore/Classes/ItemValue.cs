/*
 * Pairs one item href with its list of values, with no behaviour.
 */
namespace braroMex.braroMexCore.Classes
{
	using System;
	using System.Collections.Generic;

	class ItemValue
	{
		public String ItemHref { get; set; }
		public List<String> Values { get; set; }
	}
}
