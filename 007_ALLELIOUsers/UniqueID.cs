using System;

namespace Belmebex.GlobalUtil
{
	/// <summary>
	/// An identity that stays equal across copies (serialized, sent over the network): equality is by value.
	/// </summary>
	[Serializable]
	public class UniqueID
	{
		private readonly Guid _guid;

		public UniqueID()
		{
			_guid = Guid.NewGuid();
		}

		/// <summary>
		/// Equality is decided by the Guid value alone. A serialized and deserialized copy equals
		/// the original, while two separately constructed ids never match.
		/// </summary>
		public override bool Equals(object obj)
		{
			UniqueID other = obj as UniqueID;
			return !ReferenceEquals(other, null) && other._guid == _guid;
		}

		public override int GetHashCode()
		{
			return _guid.GetHashCode();
		}

		public override string ToString()
		{
			return _guid.ToString();
		}

		public static bool operator ==(UniqueID id1, UniqueID id2)
		{
			// null == null is true, and null compared with any instance is false.
			return ReferenceEquals(id1, null) ? ReferenceEquals(id2, null) : id1.Equals(id2);
		}

		public static bool operator !=(UniqueID id1, UniqueID id2)
		{
			return !(id1 == id2);
		}
	}
}
