using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using Belmebex.GlobalUtil;

namespace Belmebex.GlobalUtil
{
	//We use a custom SerializationBinder because the client assemblies can also be loaded from the 
	//cache folder.	The cache folder obviously has another file path.	Hence the BinderDeserialization is required.
	internal class BinderDeserialization : SerializationBinder
	{
        /// <summary>
        /// Keyed by the type name exactly as BindToType receives it, mapped to the lowest assembly
        /// version allowed. Types not listed are never version-checked.
        /// </summary>
        private static Dictionary<string, float> _rel_ClassName_ReqVersion;

        static BinderDeserialization()
        {
            _rel_ClassName_ReqVersion = new Dictionary<string, float>();
        }
    
        internal BinderDeserialization() { }

        ///<summary>
        /// Read version of the currently loaded assembly of the type
        ///</summary>
        private float GetAssemblyVersion_Current(string assemblyName, string typeName)
	    {
	        // Resolves the type by its assembly-qualified name "TypeName, AssemblyName" against
	        // the assemblies loaded now.
	        Type t = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
	        Assembly a = Assembly.GetAssembly(t);
            return UtilVersion.GetAssemblyVersion(a);
	    }

        ///<summary>
        /// Read assembly version sent along with command
        ///</summary>
        private bool GetAssemblyVersion_Serialized(string assemblyName, out float version)
	    {
            version = float.MinValue;
	        string sVersionNbr = "Version=";
            int indexVersion = assemblyName.IndexOf(sVersionNbr, 0, assemblyName.Length);
            if(indexVersion == -1)
            {
                return false;
            }
            string nbrMajor = assemblyName.Substring(indexVersion + sVersionNbr.Length, 1);
            string nbrMinor = assemblyName.Substring(indexVersion + sVersionNbr.Length + 2, 1);
            try
            {
                // Joined with the current culture's decimal separator so that float.Parse, which
                // uses the current culture, reads it as a number.
                version = float.Parse(nbrMajor + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + nbrMinor, NumberStyles.Number);
    		    return true;
            }
            catch
            {
                return false;
            }
	    }

        ///<summary></summary>
        ///<returns>
        /// false = Class may have been changed; the new version of the Class likely doesn't contain the deserialized data
        /// true = Class deserialization is allowed
        ///</returns>
        private bool AllowDeserialization(string assemblyName, string typeName)
        {
            if(! _rel_ClassName_ReqVersion.ContainsKey(typeName))
            {   // Class isn't subject to version check
                return true;
            }

            // --- Compare version of serialized class with current version

            // Read assembly version sent along with command
            float assemblyVersion_Serialized;
            bool bVersionSet = GetAssemblyVersion_Serialized(assemblyName, out assemblyVersion_Serialized);
            if(! bVersionSet)
            {   // Probably serialized class belongs to C# system assembly or to a very old version of Belmebex
                // No "Version=" in the name means there is nothing to compare, so it is allowed.
                return true;
            }
            
            // Compare with current version
            float versionReq = _rel_ClassName_ReqVersion[typeName];
            // Equal versions pass. Only a serialized version below the required one blocks.
            if(assemblyVersion_Serialized < versionReq - float.Epsilon)
            {   // Block deserialization
                return false;
            }
            return true;
        }

		public override Type BindToType(string assemblyName, string typeName)
		{
            if(AllowDeserialization(assemblyName, typeName))
            {
                // Type.GetType returns null when the name cannot be resolved.
                return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }

            // Class may have changed -> serialized data cannot be deserialized correctly to new version of Class
            throw new Exception("Unable to load file. Belongs to older version of Belmebex.");
		}
	}
}
