/*
 * Caches the part of each type's FullName after its last dot: A.B.Widget gives Widget, and a name
 * without a dot is kept whole.
 */
using System;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
	public class UtilType
	{
		private static Dictionary<Type, string> _type_ClassName = new Dictionary<Type, string>();

		public static string GetClassName(Type type)
		{
			if (!_type_ClassName.ContainsKey(type))
			{
				string fullName = type.FullName;
				int lastIndex = fullName.LastIndexOf(".") + 1;
				string className = fullName.Substring(lastIndex, fullName.Length - lastIndex);
				_type_ClassName.Add(type, className);
			}
			return _type_ClassName[type];
		}
	}
}
