/*
 * Static memory and data helpers. They hand out increasing object IDs, keep one GUID per run, and
 * deep-copy objects by binary serialisation. They also copy fields by reflection, clone arrays
 * through ICloneable, count bits, convert between ints and bytes, and compute hashes.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

namespace Belmebex.GlobalUtil
{
	public class UtilMemory
	{
		/// <summary>
		/// Seeded from the clock at type initialisation, so IDs from separate runs usually start at
		/// different values.
		/// </summary>
		private static long _objectID = DateTime.Now.Ticks;
		private static Type _utilMemoryType = typeof(UtilMemory);

		public static long GetObjectID()
		{
			// Locking on the Type object makes read-then-increment atomic across threads, so no
			// two callers get the same ID.
			lock (_utilMemoryType)
			{
				long ret = _objectID;
				_objectID ++;
				return ret;
			}
		}

		private static	readonly Guid	_applicationID = Guid.NewGuid();
		public static	Guid			ApplicationID
		{
			get { return _applicationID; }
		}

		private UtilMemory()
		{
		}

		/// <summary>
		/// Serialises the whole object graph into memory and reads it back, so every object reached
		/// must be serialisable.
		/// </summary>
		public static object DeepCopy(object obj)
		{
			IFormatter	formatter = new BinaryFormatter();
			Stream		stream = new MemoryStream();
			formatter.Serialize(stream, obj);
			stream.Seek(0, SeekOrigin.Begin);
			object		objRet = formatter.Deserialize(stream);
			return objRet;
		}

		public static ArrayList ArrayToArrayList(object[] array, bool clone)
		{
			object [] arr;
			if (clone)
				arr = (object[])array.Clone();
			else
				arr = array;
			return new ArrayList(arr);
		}

		public static bool Compare(int[] array1, int[] array2)
		{
			if (array1.Length != array2.Length)
				return false;
			for (int i=0, ien = array1.Length; i<ien; i++)
			{
				if (array1[i] != array2[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Copies each instance field that GetFields returns for objFrom's runtime type onto objTo
		/// by plain assignment, so reference fields end up sharing their targets; fields whose type
		/// derives directly from MulticastDelegate, such as event handlers, are left alone.
		/// </summary>
		public static void CloneObject(object objFrom, object objTo)
		{
			Type		type = objFrom.GetType();
			FieldInfo []fields = type.GetFields(BindingFlags.Instance| BindingFlags.Public | BindingFlags.NonPublic);
			foreach (FieldInfo field in fields)
			{
				if (!typeof(System.MulticastDelegate).Equals(field.FieldType.BaseType))
				{
					field.SetValue(objTo, field.GetValue(objFrom));
				}
			}
			return;
		}

		/// <summary>
		/// Returns null for an empty array. The element type is taken from the first element's
		/// runtime type, so element 0 must be non-null and every clone must fit that type.
		/// </summary>
		public static Array DeepCloneArrayICloneable(Array arr)
		{
			if (arr.Length == 0)
				return null;
			Array	arrRet = Array.CreateInstance(arr.GetValue(0).GetType(), arr.Length);
			for (int i=0; i<arr.Length; i++)
			{
				arrRet.SetValue(((ICloneable)arr.GetValue(i)).Clone(), i);
			}
			return arrRet;
		}

		public static ArrayList DeepCloneArrayListICloneable(ArrayList al)
		{
			ArrayList	alRet = new ArrayList();
			for (int i=0; i<al.Count; i++)
			{
				alRet.Add(((ICloneable)al[i]).Clone());
			}
			return alRet;
		}

		/// <summary>
		/// Bits needed for values 0..uBound: uBound 7 gives log2(8) = 3, and uBound 8 gives
		/// ceil(3.17) = 4.
		/// </summary>
		public static int CalcBitsRequiredForUpperBound(int uBound)
		{
			return (int)Math.Ceiling( Math.Log(uBound + 1, 2));
		}

		/// <summary>
		/// Bits needed to number count items: count 8 gives 3, and count 1 gives 0.
		/// </summary>
		public static int CalcBitsRequiredForCount(int count)
		{
			return (int)Math.Ceiling( Math.Log(count, 2));
		}

		/// <summary>
		/// Writes values[i] in native byte order at byte offset 4 * i, so buffer needs at least 4 *
		/// values.Length bytes.
		/// </summary>
		public unsafe static void FillBytesBuffer(int[] values, byte[] buffer)
		{
			for (int i=0; i<values.Length; i++)
			{
				fixed (byte* ptr = &buffer[i*sizeof(int)])
				{
					*((int*)ptr) = values[i];
				}
			}
		}

		/// <summary>
		/// Reads back one int per four bytes; trailing bytes past a multiple of four are ignored.
		/// </summary>
		public static int[] GetInts(byte[] values)
		{
			int[]	retView = new int[values.Length / sizeof(int)];
			for (int i=0; i<retView.Length; i++)
				retView[i] = BitConverter.ToInt32(values, i*sizeof(int));
			return retView;
		}

		// returns unsigned int
		// Jenkins' one_at_a_time_hash
		public static uint Jenkins_one_at_a_time_hash(byte[] values)
		{
			uint			hash = 0;
			for (int i=0; i<values.Length; i++)
			{
				hash += values[i];
				hash += (hash << 10);
				hash ^= (hash >> 6);
			}
			hash += (hash <<  3);
			hash ^= (hash >> 11);
			hash += (hash << 15);
			return hash;
		}

		// uses hashing function on no1 and no2 and returns result of hashing function
		// no1 must be smaller than +32,768 for the function to work properly
		// no1 must be greater than or equal 0 for the function to work properly
		// no2 must be smaller than +32,768 for the function to work properly
		// no2 must be greater than or equal 0 for the function to work properly
		public static int MakeHashCode(int no1, int no2)
		{
			// Places no1 in the high 16 bits and adds no2, e.g. (3, 5) gives 3 * 65536 + 5 =
			// 196613.
			return (no1 << 16) + no2;
		}
	}
}
