/*
 * Maps a staff roll XML document with root element staff_roll onto StaffRollParam through
 * XmlSerializer attributes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace StaffRollDefine{
	[XmlRoot("staff_roll")]
	public class StaffRollParam {
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor.
		/// </summary>
		public StaffRollParam(){
		}

		[XmlElement("playing_duration")]
		public string playing_duration {get; set; }
		[XmlElement("image_change_duration")]
		public string image_change_duration {get; set; }
		/// <summary>
		/// XmlElement on a list maps each repeated image element under the root into image_list,
		/// with no wrapper element.
		/// </summary>
		[XmlElement("image")]
		public List<string> image_list {get; set; }
		[XmlElement("text")]
		public string text {get; set; }
	}

	public class StaffRollImageList
	{
		public StaffRollImageList()
		{
		}
		public string textureId { get; set; }
	}
}
