/*
 * Holds GUI settings that persist between runs, currently a Hashtable behind
 * FormMessageBoxDoNotDisplay. GetInstance loads the single instance from a settings file in the
 * user's documents folder on first call. Serialize writes it back to the same path.
 */
using System;
using System.Collections;
using Belmebex.GlobalUtil;

namespace Belmebex.GuiReusable
{
	[Serializable()]
	public class GuiReusableSettings
	{
		#region Singleton

		private static GuiReusableSettings _singleInstance;
		private static string _serializePath;

		public static GuiReusableSettings GetInstance()
		{
			if (_singleInstance == null)
			{
				_serializePath = System.IO.Path.Combine(UtilConstants.Dir_MyDocuments_Belmebex_Absolute, UtilConstants.DirectorySettings, "guireusablesettings.bin");
				// Anything that does not deserialize as GuiReusableSettings, such as a missing
				// file, falls back to a new empty instance.
				object obj = UtilFile.DeSerializeObject(_serializePath, true);
				if (obj is GuiReusableSettings)
				{
					_singleInstance = (GuiReusableSettings) obj;
				}
				else
				{
					_singleInstance = new GuiReusableSettings();
				}
			}
			return _singleInstance;
		}

		#endregion

		#region Properties

		private Hashtable _formMessageBoxDoNotDisplay;
		public Hashtable FormMessageBoxDoNotDisplay {get{return _formMessageBoxDoNotDisplay;}}
		
		#endregion
		
		#region Construction

		private GuiReusableSettings()
		{
			this._formMessageBoxDoNotDisplay = new Hashtable();
		}

		#endregion

		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the same Hashtable instance as the
		/// original.
		/// </summary>
		public GuiReusableSettings Clone()
		{
			return (GuiReusableSettings) this.MemberwiseClone();
		}

		/// <summary>
		/// The path is set only inside GetInstance, so it must have been called before this writes
		/// anything.
		/// </summary>
		public void Serialize()
		{
			UtilFile.SerializeObject(this, _serializePath);
		}
	}
}
