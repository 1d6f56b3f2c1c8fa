using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;

namespace MVPSystem
{
	/// <summary>
	/// Public parameterless constructor and public fields are what XmlSerializer needs to write and
	/// read a shared folder entry.
	/// </summary>
	[XmlRoot("SharedDirectory", Namespace="urn:xmlns:ms:MVPSystem", IsNullable=false)]
	[XmlType(Namespace="urn:xmlns:ms:MVPSystem")]
	public class SharedDirectory
	{
		public string Directory;
		public string Title;

		public SharedDirectory()
		{
		}

		public SharedDirectory(string dir, string ttl)
		{
			Directory = dir;
			Title = ttl;
		}
	}

	[XmlRoot("Settings", Namespace="urn:xmlns:ms:MVPSystem", IsNullable=false)]
	public class Settings
	{
		#region ctor
		/// <summary>
		/// A new instance starts empty, as XmlSerializer needs, so a loaded file's lists replace the
		/// defaults; the defaults apply to the static instance used before any Load.
		/// </summary>
		public Settings()
		{
		}

		private Settings(bool withDefaults)
		{
			m_filters.Add(".mpg");
			m_filters.Add(".mpeg");
			m_filters.Add(".mp2");
			m_filters.Add(".avi");
			m_filters.Add(".divx");
			m_filters.Add(".wmv");
			m_sharedDirectories.Add(new SharedDirectory(@"C:\","[C Drive]"));
		}
		#endregion

		#region static members

		protected static Settings m_instance = new Settings(true);

		#endregion

		#region Instance
		public static Settings Instance
		{
			get { return m_instance; }
		}
		#endregion

		#region properties
		/// <summary>
		/// Forwards to the MediaUtils singleton, so loading Settings also replaces that instance.
		/// </summary>
		public MediaUtils.Settings MediaUtilsSettings
		{
			set { MediaUtils.Settings.Instance=value; }
			get { return MediaUtils.Settings.Instance; }
		}
      
		/// <summary>
		/// Without the item type, XmlSerializer cannot serialize the untyped ArrayList of
		/// SharedDirectory objects.
		/// </summary>
		[XmlArrayItem(typeof(SharedDirectory), ElementName="Directory")]
		public ArrayList Directories
		{
			get { return m_sharedDirectories; }
			set { m_sharedDirectories = value; }
		}

		public ArrayList	FileFilters
		{
			get { return m_filters; }
			set { m_filters = value; }
		}
		#endregion

		protected ArrayList m_filters = new ArrayList();
		protected ArrayList m_sharedDirectories = new ArrayList();

		public void Save(XmlWriter xmlWriter)
		{
			XmlSerializer ser = new XmlSerializer(this.GetType());
			ser.Serialize(xmlWriter, this);
		}

		/// <summary>
		/// On any failure the previous instance, often the defaults, stays in place and nothing is
		/// reported.
		/// </summary>
		public static void Load(XmlReader xmlReader)
		{
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(Settings));
				m_instance = (Settings) ser.Deserialize(xmlReader);

			}
			catch (Exception)
			{
				// The XML file could not be deserialized. 
				// Catch the exception. Notice that the 
				// exception does not get thrown again. 
			}
		}
	}
}
