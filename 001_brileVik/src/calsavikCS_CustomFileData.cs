/*
 * Settings for custom files: a path, an extension map whose keys AllowCustomFileAccess matches, a
 * client list, a check time and a flag.
 */
using System;
using System.Collections.Generic;

namespace solsaFen
{
	public class calsavikCS_CustomFileData
	{
		public string CustomFilesPath { get; set; } = "";
		public Dictionary<string, string> Extensions { get; set; } = new Dictionary<string, string>();
		public List<string> ClientList { get; set; }
		public DateTime LastValidWebCheck { get; set; }
		public bool Force { get; set; }
	}
}
