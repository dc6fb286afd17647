/*
 * Holds installation notes loaded from the embedded InstallNotes.xml and looks them up by id.
 * GetNote accepts an id with an optional "%" argument and returns a clone with that text
 * substituted. For an unknown id it returns a placeholder note, so it never returns null.
 * GetNotesRecursive and GetImageNames build on GetNote to follow sub-note ids.
 */
using System;
using System.Collections.Generic;
using solsaFen.Members;
using solsaFen.Results;

namespace solsaFen
{
	public class calsavikColl_InstallNotes : List<calsavikCS_InstallationNote>
	{
		/// <summary>
		/// With false the list starts empty. With true, any loading error is rethrown, keeping only
		/// the original message.
		/// </summary>
		public calsavikColl_InstallNotes(bool Populatedata)
		{
			try
			{
				if (Populatedata) ReadInstallData();
			}
			catch (Exception e)
			{
				throw new calsavikCS_Exception( e.Message,  "SourceNameRequired");
			}
		}

		/// <summary>
		/// Builds a country header, then each image centred and followed by a line, then the
		/// closing elements from HTMLEnd.
		/// </summary>
		public List<calsavikCS_DCElement> GetNoteImageReport(calsavikEnumCountry Country, List<string> Imagelist)
		{
			List<calsavikCS_DCElement> li = new List<calsavikCS_DCElement>();
			li.Add(new calsavikCS_DCElementHeader(Country));

			foreach (string s in Imagelist)
			{ 
				li.Add(new calsavikCS_DCElementImage(s, calsavikCS_DCElementImage.enumOrientation.centre));
				li.Add(new calsavikCS_DCElementLine());
			}

			li.AddRange(calsavikCS_GlobalProcedures.HTMLEnd());
			return li;
		}

		public calsavikCS_InstallationNote GetNote(string NoteId)
		{
			//empty note
			calsavikCS_InstallationNote selectedNote = null;
			string includedText, trimmedNoteId;

			// "ID=N12%300" gives the id "N12" and the text "300". Any text after a second '%' is
			// dropped.
			if (NoteId.Contains("%"))
			{
				string[] siteList = NoteId.Split(new char[] { '%' });
				trimmedNoteId = siteList[0];
				includedText = siteList[1];
			}
			else
			{
				trimmedNoteId = NoteId;
				includedText = "";
			}

			// "ID=" is removed wherever it appears in the id.
			string trimmedId = trimmedNoteId.Replace("ID=", "");

			foreach (calsavikCS_InstallationNote note in this)
			{
				if (note.NoteID.ToUpper() == trimmedId.ToUpper())
				{
					// Substitution is made on the copy returned by Clone. With the text "300",
					// ShortText "Fix at %1% mm" becomes "Fix at 300 mm".
					selectedNote = note.Clone();
					if (includedText != "") selectedNote.ShortText = selectedNote.ShortText.Replace("%1%", includedText);
					return selectedNote;
				}
			}
			// An unknown id gives a new note built from the full original id, "%" part included.
			return new calsavikCS_InstallationNote(NoteId);
		}

		/// <summary>
		/// Goes only one level deep: the note plus its direct sub-notes, skipping empty ids.
		/// Sub-notes of sub-notes are not added.
		/// </summary>
		public List<calsavikCS_InstallationNote> GetNotesRecursive(calsavikCS_InstallationNote Note)
		{
			List<calsavikCS_InstallationNote> NoteList = new List<calsavikCS_InstallationNote>();
			NoteList.Add(Note);

			if (Note.SubNotes != null && Note.SubNotes.Count > 0)
			{
				calsavikCS_InstallationNote SubNote;
				foreach (string s in Note.SubNotes)
				{
					if (s != "")
					{
						SubNote = GetNote(s);
						if (SubNote != null)
						{
							NoteList.Add(SubNote);
						}
					}
				}
			}

			return NoteList;
		}

		/// <summary>
		/// Follows sub-notes to any depth and stores image names keyed by caption. A later note
		/// with the same caption overwrites the earlier entry.
		/// </summary>
		public void GetImageNames(string noteId, ref Dictionary<string, string> ImageNames)
		{
			calsavikCS_InstallationNote note = GetNote(noteId);
			if (note.ImageName != "")
			{
				ImageNames[note.Caption] = note.ImageName;
			}

			if (note.SubNotes != null && note.SubNotes.Count > 0)
			{
				foreach (string s in note.SubNotes)
				{
					GetImageNames(s, ref ImageNames);
				}
			}
		}

		private bool ReadInstallData()
		{
			bool retVal = false;

			try
			{
				if (PopulateNotes()) retVal = true;

				return retVal;
			}
			catch (calsavikCS_Exception e) { throw e.AddTrace("ReadInstallData"); }
			catch (Exception e) { throw new calsavikCS_Exception(e, "ReadInstallData"); }
		}

		private bool PopulateNotes()
		{
			try
			{
				string GroupID;
				string str;
				calsavikCS_InstallationNote nt = null;

				System.IO.Stream resources = calsavikCS_GlobalProcedures.GetResourceStream(this, "InstallNotes.xml");				
				System.Xml.XmlReader reader = System.Xml.XmlReader.Create(resources);

				while (reader.Read())
				{
					// A NOTE start element creates the note and its end element appends it. The
					// fields between fill the current note.
					if (reader.Name == "NOTE" && reader.IsStartElement()) nt = new calsavikCS_InstallationNote();
					if (reader.Name == "NOTE" && !reader.IsStartElement()) this.Add(nt);

					switch (reader.Name)
					{
						case "ID":
							nt.NoteID = reader.ReadInnerXml().Trim();
							break;

						case "GRP":
							GroupID = reader.ReadInnerXml().Trim();
							nt.Group = GroupID;
							break;

						case "TEXT":
							nt.ShortText = reader.ReadInnerXml().Trim();
							break;

						case "PRODUCT":
							nt.Product = reader.ReadInnerXml().Trim();
							break;

						case "IMAGE":
							nt.ImageName = reader.ReadInnerXml().Trim();
							break;

						case "SUBNOTE":
							nt.SetSubNotes = reader.ReadInnerXml().Trim();
							break;

						case "CAPTION":
							nt.Caption = reader.ReadInnerXml().Trim();
							break;

						case "MENU":
							str = reader.ReadInnerXml().Trim();
							// bool.Parse accepts only "true" or "false" text, in any case.
							// Anything else throws and ends the load.
							nt.InMenu = bool.Parse(str);
							break;
					}
				}
			}
			catch (Exception e) { throw new calsavikCS_Exception(e, "SourceNameRequired"); }

			return true;
		}

	}

}
