using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Belmebex.GlobalUtil
{
    /// <summary>
    /// Field-by-field custom serialization helpers for ISerializable implementations.
    /// </summary>
    public class UtilSerialize
    {
        private UtilSerialize()
        {
        }

        /// <summary>
        /// Restores all serializable, non-delegate fields of the given type
        /// (and of all its base types when entireChain is set).
        /// </summary>
        public static void CustomDeserialize(Type typeDeserialized, object objDeserialized, bool entireChain, SerializationInfo info, StreamingContext context)
        {
            // Without entireChain, only the given type's own fields are handled, because the loop
            // stops at its base type.
            Type typeStop = typeDeserialized.BaseType;
            if (entireChain)
                typeStop = typeof(object);

            do
            {
                // DeclaredOnly visits each field once, at the type that declares it. Inherited
                // private fields are reached by walking up the base types.
                FieldInfo[] fields = typeDeserialized.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (FieldInfo field in fields)
                {
                    // Fields marked [NonSerialized] are skipped.
                    if ((field.Attributes & FieldAttributes.NotSerialized) != FieldAttributes.NotSerialized)
                    {
                        // delegates are skipped
                        if (field.FieldType.BaseType == null || !field.FieldType.BaseType.Equals(typeof(MulticastDelegate)))
                            field.SetValue(objDeserialized, info.GetValue(typeDeserialized.FullName + field.Name, field.FieldType));
                    }
                }

                // With entireChain, the walk continues up to object, which itself is never read.
                typeDeserialized = typeDeserialized.BaseType;
            }
            while (typeDeserialized != typeStop);
        }

        /// <summary>
        /// Stores all serializable, non-delegate fields of the given type
        /// (and of all its base types when entireChain is set).
        /// </summary>
        public static void CustomSerialize(Type typeSerialized, object objSerialized, bool entireChain, SerializationInfo info, StreamingContext context)
        {
            // The do-while always processes the given type at least once.
            Type typeStop = typeSerialized.BaseType;
            if (entireChain)
                typeStop = typeof(object);

            do
            {
                FieldInfo[] fields = typeSerialized.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (FieldInfo field in fields)
                {
                    // Keys are the declaring type's full name plus the field name, so same-named
                    // fields at different levels stay apart. Deserialization must use the same
                    // type and entireChain to find them.
                    if ((field.Attributes & FieldAttributes.NotSerialized) != FieldAttributes.NotSerialized)
                    {
                        // delegates are skipped
                        if (field.FieldType.BaseType == null || !field.FieldType.BaseType.Equals(typeof(MulticastDelegate)))
                            info.AddValue(typeSerialized.FullName + field.Name, field.GetValue(objSerialized));
                    }
                }

                typeSerialized = typeSerialized.BaseType;
            }
            while (typeSerialized != typeStop);
        }
    }
}
