// Part of the small working replacement for the media library: its settings, kept by the program
// inside its own settings file.
using System.Xml.Serialization;

namespace MediaUtils
{
	/// <summary>
	/// Its own XML namespace keeps its type name apart from MVPSystem.Settings in one serializer.
	/// </summary>
	[XmlType(Namespace="urn:xmlns:MediaUtils")]
	public class Settings
	{
		public static Settings Instance { get; set; } = new Settings();
	}
}
