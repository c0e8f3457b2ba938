// Stand-in for Photon's ExitGames.Client.Photon.Hashtable: the property table sent over the network.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable()
		{
		}

		// A missing key reads as null instead of throwing.
		public new object this[object key]
		{
			get
			{
				object value;
				if (key != null && TryGetValue(key, out value))
				{
					return value;
				}
				return null;
			}
			set
			{
				base[key] = value;
			}
		}
	}
}
