using UnityEngine;
using System.Globalization;

namespace OBROVIK
{
	/// <summary>
	/// Shared helpers for finding children, picking random enum values and formatting counters.
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// Searches every depth below parent, depth first with children in order, and returns the
		/// first transform with that name, or null when there is none.
		/// </summary>
		public static Transform FindChild(Transform parent, string name)
		{
			foreach (Transform child in parent)
			{
				if (child.name == name)
					return child;

				Transform found = FindChild(child, name);
				if (found != null)
					return found;
			}

			return null;
		}

		public static T GetRandomEnum<T>()
		{
			System.Array values = System.Enum.GetValues(typeof(T));
			return (T) values.GetValue(Random.Range(0, values.Length));
		}

		/// <summary>
		/// Pads a whole number of 0 or more with leading zeros to length digits, for example "47"
		/// with 6 gives "000047". Gives string.Empty when value is not such a number or needs more
		/// digits than length.
		/// </summary>
		public static string GetFormatedIntToString(string value, int length)
		{
			int number;
			// NumberStyles.None accepts digits only: no sign, no spaces, no separators.
			if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out number))
				return string.Empty;

			string formated = number.ToString(CultureInfo.InvariantCulture).PadLeft(length, '0');
			if (formated.Length > length)
				return string.Empty;

			return formated;
		}
	}
}
