/*
 * Maps a JSON links object where each relation key holds a list of link entries, with
 * LinksLinkModel describing one entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MasterApp
{
	public class LinksModel
	{
		public LinksModel()
		{
		}

		public List<LinksLinkModel> self { get; set; }

		public List<LinksLinkModel> collection { get; set; }

		public List<LinksLinkModel> about { get; set; }

		public List<LinksLinkModel> author { get; set; }

		public List<LinksLinkModel> replies { get; set; }

		/// <summary>
		/// The JSON key has a hyphen, which a C# identifier can't contain, so JsonProperty binds it
		/// to this property.
		/// </summary>
		[JsonProperty(PropertyName = "version-history")]
		public List<LinksLinkModel> version_history { get; set; }

		[JsonProperty(PropertyName = "wp:attachment")]
		public List<LinksLinkModel> wp_attachment { get; set; }

		/// <summary>
		/// Keys with a colon, like this one and the one above, are bound through JsonProperty in
		/// the same way.
		/// </summary>
		[JsonProperty(PropertyName = "wp:term")]
		public List<LinksLinkModel> wp_term { get; set; }

		public List<LinksLinkModel> curies { get; set; }
	}

	public class LinksLinkModel
	{
		public LinksLinkModel()
		{
		}

		public string href { get; set; }
		public bool embeddable { get; set; }
		public string taxonomy { get; set; }
		public string name { get; set; }
		public bool templated { get; set; }
	}
}
