/*
 * Loads bracket definitions for one country from XML and answers which brackets suit a given solid
 * or I-beam section. Construction first reads the bracket records from the embedded SolidBrackets
 * data, an optional client copy and any encrypted SOLIDBRACKETS_ files in the client folder. It
 * then attaches I-beam fit entries from the matching IBeamBrackets sources to brackets already
 * loaded, matched by code. The selection methods walk the whole list and filter by suitability, by
 * a depth window built from Depth and DRatio, and by a breadth window built from Breadth and
 * Bminus.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using solsaFen.Cryptology;

namespace solsaFen
{
	/// <summary>
	/// A list of brackets filled by the XML parsers below. A record is kept only when its PROVIDER
	/// names the country given at construction.
	/// </summary>
	public class calsavikColl_Brackets : List<calsavikCS_Bracket>
	{
		/// <summary>
		/// Country given to the constructor. Each PROVIDER element is compared with it to decide
		/// which records are kept.
		/// </summary>
		private calsavikEnumCountry mCountry;

		/// <summary>
		/// Any exception raised while loading is reported through err as its message instead of
		/// being thrown. The collection keeps whatever brackets and I-beam entries were added
		/// before the failure.
		/// </summary>
		internal calsavikColl_Brackets(calsavikEnumCountry Country, ref string err)
		{
			try
			{
				mCountry = Country;
                ReadProductData();                
            }
            catch (Exception e)
			{
				err = e.Message;
			}
		}


		/// <summary>
		/// Returns the first bracket whose code and maker both match, ignoring case, so a duplicate
		/// loaded from a later file is never reached. Returns null when nothing matches. A null
		/// argument throws at ToUpper.
		/// </summary>
		public calsavikCS_Bracket Item(string BracketId, string Manufacturer)
		{
			BracketId = BracketId.ToUpper();
			Manufacturer = Manufacturer.ToUpper();

			foreach (calsavikCS_Bracket b in this)
			{
				if ((b.BracketID.ToUpper() == BracketId) & (b.Manufacturer.ToUpper() == Manufacturer))
				{
					return b;
				}
			}

			return null;
		}

		/// <summary>
		/// For an I-beam section, a bracket qualifies when one of its I-beam entries equals the
		/// section's DisplayName exactly, whatever its suitability and without regard to
		/// NumSections. Any other section must be a solid section, or the cast throws. It is tested
		/// with the same depth and breadth windows as GetSolidBrackets, but using the effective
		/// sizes.
		/// </summary>
		public List<calsavikCS_Bracket> GetBracketForSize(int NumSections, calsavikCS_Section Section)
		{
			List<calsavikCS_Bracket> tempList = new List<calsavikCS_Bracket>();

			foreach (calsavikCS_Bracket b in this)

				if (Section is calsavikCS_IbeamSection)
				{
					if (b.IBeamList != null)
						foreach (calsavikCS_Bracket.calsavikCS_IBeamList s in b.IBeamList)
						{
							if (s.IBEAM == ((calsavikCS_IbeamSection)Section).DisplayName)
							{
								tempList.Add(b);
								break;
							}
						}
				}
				else
				{

					calsavikCS_SolidSection si = (calsavikCS_SolidSection)Section;
					if ((b.Suitability == calsavikCS_Bracket.calsavikEnumSuitability.Both) || 
                        (b.Suitability == calsavikCS_Bracket.calsavikEnumSuitability.Solid))
                    {
						// A DRatio of zero, which is what a missing or unparsable DRATIO leaves,
						// stops the whole search with an exception rather than skipping that
						// bracket.
						if (b.DRatio > 0)
                        {
							// Depth is the smallest depth accepted and Depth / DRatio the largest,
							// so a DRatio below 1 opens the window. For example, Depth 200 with
							// DRatio 0.8 accepts depths from 200 to 250. DRatio is a double, so
							// the division is not truncated.
							if ((si.DepthEffective <= (b.Depth / b.DRatio)) & (si.DepthEffective >= b.Depth))
							{
								// Only a negative Breadth skips the breadth test. A missing B
								// element leaves 0, which still runs it.
								if (b.Breadth > -1)
								{
									// The total breadth of all sections must lie between Breadth -
									// Bminus and Breadth. Two 45 sections give 90, which Breadth
									// 90 with Bminus 5 accepts (85 to 90) but Breadth 88 rejects.
									if ((si.BreadthEffective * NumSections >= b.Breadth - b.Bminus) & 
                                        (si.BreadthEffective * NumSections <= b.Breadth)) 
									{
										tempList.Add(b);
									}
								}
								else
								{
									tempList.Add(b);
								}
							}
							else if ((b.Application == calsavikCS_Bracket.calsavikEnumBracketApplication.Rafters) || 
                                    (b.Application == calsavikCS_Bracket.calsavikEnumBracketApplication.RaftersWithSlope))
							{
								// Rafter brackets are kept even when the depth is outside their
								// window, and then without any breadth test.
								tempList.Add(b);
							}

						}
						else
						{
							throw new calsavikCS_Exception("GetBracketForSize", 
                                "Bracket " + b.BracketID + " does not contain suitability information", 
                                "SourceNameRequired" );
						}
					}
				}
			return tempList;
		}

		/// <summary>
		/// Uses the section's display depth and breadth, converted to int, and the product's number
		/// of sections.
		/// </summary>
		public List<calsavikCS_Bracket> GetSolidBrackets(calsavikCS_ProductAndSection PandS)
		{
			return GetSolidBrackets((int)PandS.Section.DepthDisplay, (int)PandS.Section.BreadthDisplay, PandS.NumSections);
		}

		/// <summary>
		/// Applies the same rules as the solid branch of GetBracketForSize to a required depth and
		/// a per-section breadth. Brackets marked IJoist only are skipped. Only a
		/// calsavikCS_Exception gets this method's name added to its trace; other exceptions pass
		/// through unchanged.
		/// </summary>
		public List<calsavikCS_Bracket> GetSolidBrackets(int ReqD, int ReqB, int NumSections)
		{
			try
			{
				List<calsavikCS_Bracket> tempList = new List<calsavikCS_Bracket>();

				foreach (calsavikCS_Bracket b in this)
				{
					if ((b.Suitability == calsavikCS_Bracket.calsavikEnumSuitability.Both) || (b.Suitability == calsavikCS_Bracket.calsavikEnumSuitability.Solid))
					{
						if (b.DRatio > 0)
					    {
						    if ((ReqD <= (b.Depth / b.DRatio)) & (ReqD >= b.Depth))
						    {
							    if (b.Breadth > -1)
							    {
								    if (((ReqB * NumSections) >= (b.Breadth - b.Bminus)) & ((ReqB * NumSections) <= (b.Breadth))) tempList.Add(b);
							    }
							    else tempList.Add(b);
						    }
						    else if ((b.Application == calsavikCS_Bracket.calsavikEnumBracketApplication.Rafters) || (b.Application == calsavikCS_Bracket.calsavikEnumBracketApplication.RaftersWithSlope))
						    {
							    tempList.Add(b);
						    }
					    }
					    else
						    throw new calsavikCS_Exception("Bracket " + b.BracketID + " does not contain suitability information", "GetSolidBrackets");
    			
				    }
				}
				return tempList;
			}
			catch (calsavikCS_Exception e)  { throw  e.AddTrace("GetSolidBrackets"); }
		}

		/// <summary>
		/// Passes the section id as the I-joist name, so it must equal an IBEAM entry exactly, case
		/// included.
		/// </summary>
		public List<calsavikCS_Bracket> GetRafterIJoistBrackets(calsavikCS_ProductAndSection PandS)
		{
			return GetRafterIJoistBrackets(PandS.SectionId, (int)PandS.Section.DepthDisplay, (int)PandS.Section.BreadthDisplay, PandS.NumSections);
		}

		/// <summary>
		/// IJoist-only brackets qualify through an I-beam entry with the given name; Solid and Both
		/// brackets qualify through the depth and breadth windows. Either way the bracket also
		/// needs more than two joist holes. The exception is rafter brackets outside their depth
		/// window, which are added whatever their hole count.
		/// </summary>
		public List<calsavikCS_Bracket> GetRafterIJoistBrackets(string IJoistName,
                                                            int ReqD, int ReqB,
															int NumSections)
		{
			try
			{
				List<calsavikCS_Bracket> tempList = new List<calsavikCS_Bracket>();

				foreach (calsavikCS_Bracket b in this)
				{
					if (b.Suitability == calsavikCS_Bracket.calsavikEnumSuitability.IJoist)
					{
						// An IJoist bracket with no I-beam entries gets an empty list here and is
						// never selected.
						foreach (calsavikCS_Bracket.calsavikCS_IBeamList i in b.IBeamList)
						{
							if ((b.Suitability == calsavikCS_Bracket.calsavikEnumSuitability.IJoist)
								& (i.IBEAM == IJoistName)
								& (b.JoistHoles > 2))
							{
								tempList.Add(b);
								// The break keeps a bracket from being added twice when several of
								// its entries share the name.
								break;
							}
						}
					}
					else
					{
						if (b.DRatio > 0)
						{
							if ((ReqD <= (b.Depth / b.DRatio)) & (ReqD >= b.Depth))
							{
								if (b.Breadth > -1)
								{
									if (((ReqB * NumSections) >= (b.Breadth - b.Bminus))
										& (ReqB * NumSections) <= b.Breadth
										& (b.JoistHoles > 2))
										tempList.Add(b);
								}
								else if (b.JoistHoles > 2)
									tempList.Add(b);
							}
							else if ((b.Application == calsavikCS_Bracket.calsavikEnumBracketApplication.Rafters)
								|| (b.Application == calsavikCS_Bracket.calsavikEnumBracketApplication.RaftersWithSlope))
							{
								tempList.Add(b);
							}
						}
						else
							throw new calsavikCS_Exception("Bracket " + b.BracketID + " does not contain suitability information", "GetRafterIJoistBrackets");

					}
				}
				return tempList;
			}
			catch (calsavikCS_Exception e)  { throw  e.AddTrace("GetRafterIJoistBrackets"); }
		}


		/// <summary>
		/// Brackets must be loaded before the I-beam data, because I-beam entries attach only to
		/// brackets already in the list. Both Populate methods return true or throw, so this
		/// returns true whenever it returns.
		/// </summary>
		private bool ReadProductData()
		{
			bool retVal = false;

			try
			{
				if (PopulateBrackets()) retVal = true;
				if (PopulateBracketIBeams()) retVal = true; else retVal = false;

				return retVal;
			}
			catch (calsavikCS_Exception v) { throw v.AddTrace("ReadProductData"); }
			catch (Exception v)       { throw new calsavikCS_Exception(v, "ReadProductData"); }
		}

		
		

		/// <summary>
		/// Reads, in order, the embedded file, the client's resource copy when the client list is
		/// non-empty, and then the client folder files. Each source only appends, so a bracket
		/// defined twice appears twice and Item finds the earlier one.
		/// </summary>
		private bool PopulateBrackets()
		{
			try
			{
				System.IO.Stream resources = calsavikCS_GlobalProcedures.GetResourceStream(this, "SolidBrackets.xml");
				XmlReader reader = XmlReader.Create(resources);

				PopulateBracketFromFile(reader);
				
				if (designITLists.CustomFileData.ClientList != null && designITLists.CustomFileData.ClientList.Count > 0)
				{
					resources = calsavikCS_GlobalProcedures.GetClientResourceStream(this, "SolidBrackets.xml");
					if (resources != null)
					{
						reader = XmlReader.Create(resources);
						PopulateBracketFromFile(reader);
					}
				}
				

				// use the client files if running in client mode
				// this ensures new brackets are instantly available
				if (designITLists.CLIENTRESOURCEFOLDER != null)
				{
					// DoGetClientBrackets contains no await, so it runs to completion inside this
					// task and Wait returns only after the folder scan ends. Scan errors never
					// reach this point because that method catches them.
					System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(DoGetClientBrackets);
					t.Start();
					t.Wait();
				}

			}
			catch (calsavikCS_Exception e) { throw e.AddTrace("PopulateSolidBrackets"); }
			catch (Exception e)       { throw new calsavikCS_Exception(e, "PopulateSolidBrackets"); }
			return true;
		}


		/// <summary>
		/// Reads only files whose names start with SOLIDBRACKETS_, in any case. Each file's whole
		/// text is decrypted with its file name and parsed only when the result is non-blank and
		/// AllowCustomFileAccess accepts it. The first exception ends the scan silently, keeping
		/// brackets already added from earlier files.
		/// </summary>
		async void DoGetClientBrackets()
		{
			try
			{
				foreach (System.IO.FileInfo fi in designITLists.CLIENTRESOURCEFOLDER.GetFiles())
				{ 
					if (fi.Name.ToUpper().StartsWith("SOLIDBRACKETS_"))
					{
						using (var reader = fi.OpenRead())
						 {
							 using ( var sr = new System.IO.StreamReader(reader))
							 {
								 string enc = sr.ReadToEnd();

								 calsavikCS_Crypto cry = new calsavikCS_Crypto();
								 string dec = cry.Decrypt(fi.Name, enc);

								 // check file is current for client
								 if (!string.IsNullOrWhiteSpace(dec) & calsavikCS_GlobalProcedures.AllowCustomFileAccess(fi, dec))
								 { 
									 XmlReader rdr = XmlReader.Create(new System.IO.StringReader(dec));									  
									 PopulateBracketFromFile(rdr);
								 }

							 }
						 }
					}
				}
			}
			catch (Exception) { }
		}
		/// <summary>
		/// Streams the XML once. A BR start element begins a new bracket, and its end element adds
		/// it, but only if a PROVIDER child named the collection's country. Child elements fill
		/// fields as they are met, and numbers that fail to parse become 0.
		/// </summary>
		private bool PopulateBracketFromFile(XmlReader reader)
		{
			try
			{
				calsavikCS_Bracket aB = null;
				string snode;
				double ddnode;
				int iidnode;
				bool addBracket = false;

				while (reader.Read())
				{
					if (reader.Name == "BR" && reader.IsStartElement()) 
					{
						// A new object is made for each BR, so no field carries over from the
						// previous record.
						aB = new calsavikCS_Bracket();
						addBracket = false;
					}
					if (reader.Name == "BR" && !reader.IsStartElement())
					{
						if (addBracket) Add(aB);
					}

					switch (reader.Name)
					{
						case "PROVIDER":
							snode = reader.ReadInnerXml().Trim();
							// Country names compare case-insensitively. PROVIDER text that names
							// no country value throws, and the catch below then aborts the whole
							// load.
							if ((calsavikEnumCountry)Enum.Parse(typeof(calsavikEnumCountry), snode, true) == mCountry) addBracket = true;
							break;

						case "CODE":
							aB.setBracketID = reader.ReadInnerXml().Trim();
							break;

						case "NAILTYPE":
							snode = reader.ReadInnerXml().Trim();
							// An unlisted nail size leaves the NotAssigned default from the field
							// initializer.
							switch (snode)
							{
								case "2.8":  aB.setNailType = calsavikEnumFastener.dia2_8Nail; break;
								case "3.15": aB.setNailType = calsavikEnumFastener.dia3_15Nail;break;
								case "3.75": aB.setNailType = calsavikEnumFastener.dia3_75Nail;break;
								default: break;

							}
							break;

						case "SCREWTYPE":
							snode = reader.ReadInnerXml().Trim();
							// An unlisted screw size leaves the field at its default enum value.
							switch (snode)
							{
								case "10G": aB.setScrewType = calsavikEnumFastener.screw_10G;break;
								case "12G": aB.setScrewType = calsavikEnumFastener.screw_12G;break;
								case "14G": aB.setScrewType = calsavikEnumFastener.screw_14G;break;
								default: break;

							}
							break;

						case "BEARING":
							snode = reader.ReadInnerXml().Trim(); 
							// On failure TryParse writes 0 to the out variable, so a bad BEARING
							// gives 0 rather than the previous bracket's value.
							int.TryParse(snode, out iidnode);
							aB.setBearing = iidnode;
							break;

						case "JOISTHOLES":
							snode = reader.ReadInnerXml().Trim(); 
							int.TryParse(snode, out iidnode);
							aB.setJoistHoles = iidnode;
							break;

						case "HOLES":
							snode = reader.ReadInnerXml().Trim();
							int.TryParse(snode, out iidnode);
							aB.setNumHoles = iidnode;
							break;

						case "BR_CAP":
							snode = reader.ReadInnerXml().Trim(); 
							double.TryParse(snode, out ddnode);
							aB.setBracketCapacity = ddnode;
							break;

						case "MAKER":
							aB.setManufacturer = reader.ReadInnerXml().Trim();
							break;

						case "DRATIO":
							snode = reader.ReadInnerXml().Trim();
							double.TryParse(snode, out ddnode);
							aB.setDRatio = ddnode;
							break;

						case "BMINUS":
							snode = reader.ReadInnerXml().Trim();
							int.TryParse(snode, out iidnode);
							aB.setBminus = iidnode;
							break;

						case "D":
							snode = reader.ReadInnerXml().Trim(); 
							int.TryParse(snode, out iidnode);
							aB.setDepth = iidnode;
							break;

						case "B":
							snode = reader.ReadInnerXml().Trim(); 
							int.TryParse(snode, out iidnode);
							aB.setBreadth = iidnode;
							break;

						case "SOLID":
							snode = reader.ReadInnerXml().Trim();
							// "1" means Solid only and "2" means IJoist only. Any other text,
							// including empty, gives Both.
							switch (snode)
							{
								case "1": aB.SetSuitability = calsavikCS_Bracket.calsavikEnumSuitability.Solid; break;
								case "2": aB.SetSuitability = calsavikCS_Bracket.calsavikEnumSuitability.IJoist; break;
								default: aB.SetSuitability = calsavikCS_Bracket.calsavikEnumSuitability.Both; break;
							}
							break;

						case "APPL":
							snode = reader.ReadInnerXml().Trim();
							// Only the exact text RAFTER gives Rafters; this parser sets no other
							// value but Any. A BR with no APPL element keeps the enum's zero
							// value, which matches none of its named members.
							if (snode == "RAFTER")
							{ 
								aB.SetApplication = calsavikCS_Bracket.calsavikEnumBracketApplication.Rafters;
							}
							else
							{
								aB.SetApplication = calsavikCS_Bracket.calsavikEnumBracketApplication.Any;
							}
							break;
							
					}
				}
			}
			catch (Exception e) { throw new calsavikCS_Exception( e,  "SourceNameRequired"); }

			return true;
		}

		/// <summary>
		/// Follows PopulateBrackets for the I-beam fit data: the embedded IBeamBrackets file, the
		/// client resource copy, then IBEAMBRACKETS_ files from the client folder, using the same
		/// task-and-wait step.
		/// </summary>
		private bool PopulateBracketIBeams()
		{
			try
			{
				System.IO.Stream resources = calsavikCS_GlobalProcedures.GetResourceStream(this, "IBeamBrackets.xml");
				XmlReader reader = XmlReader.Create(resources);

				PopulateBracketIBeamsFromFile(reader);

				if (designITLists.CustomFileData.ClientList != null && designITLists.CustomFileData.ClientList.Count > 0)
				{
					resources = calsavikCS_GlobalProcedures.GetClientResourceStream(this, "IBeamBrackets.xml");
					if (resources != null)
					{
						reader = XmlReader.Create(resources);
						PopulateBracketIBeamsFromFile(reader);
					}
				}

				// use the client files if running in client mode
				// this ensures new brackets are instantly available
				if (designITLists.CLIENTRESOURCEFOLDER != null)
				{
					System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(DoGetClientBracketsIbeam);
					t.Start();
					t.Wait();
				}

			}
			catch (calsavikCS_Exception e) { throw e.AddTrace("PopulateIBeamBrackets"); }
			catch (Exception e) { throw new calsavikCS_Exception(e, "PopulateIBeamBrackets"); }

			return true;
		}

		/// <summary>
		/// Uses the same scan, decryption and acceptance check as DoGetClientBrackets, but feeds
		/// the I-beam parser. Errors end the scan silently.
		/// </summary>
		async void DoGetClientBracketsIbeam()
		{
			try
			{
				foreach (System.IO.FileInfo fi in designITLists.CLIENTRESOURCEFOLDER.GetFiles())
				{ 
					if (fi.Name.ToUpper().StartsWith("IBEAMBRACKETS_"))
					{
						using (var reader = fi.OpenRead())
						 {
							 using (var sr = new System.IO.StreamReader(reader))
							 {
								 string enc = sr.ReadToEnd();

								 calsavikCS_Crypto cry = new calsavikCS_Crypto();
								 string dec = cry.Decrypt(fi.Name, enc);

								 // check file is current for client
								 if (!string.IsNullOrWhiteSpace(dec) & calsavikCS_GlobalProcedures.AllowCustomFileAccess(fi, dec))
								 { 
									 XmlReader rdr = XmlReader.Create(new System.IO.StringReader(dec));
									 PopulateBracketIBeamsFromFile(rdr);
								 }
							 }
						 }
					}
				}
			}
			catch (Exception) { }
		}
		/// <summary>
		/// Each IB record gives a bracket code, a section name, a section count and a coverage. At
		/// the record's end, if its PROVIDER matched, a new entry is added to every loaded bracket
		/// whose BracketID equals the code exactly, case included. A code that matches no bracket
		/// adds nothing.
		/// </summary>
		private bool PopulateBracketIBeamsFromFile(XmlReader reader)
		{
			try
			{
				// These values are not reset at each IB start, so a record missing CODE, DB, SEC
				// or DP reuses the previous record's value. The first record defaults to one
				// section and Partial coverage.
				string ib = "", sec = "", str;
				int num = 1;

				bool addBracket = false;
				calsavikCS_Bracket.calsavikEnumBracketCoverage cover = calsavikCS_Bracket.calsavikEnumBracketCoverage.Partial;

				while (reader.Read())
				{
					if (reader.Name == "IB" && reader.IsStartElement())
					{
						addBracket = false;
					}
					if (reader.Name == "IB" && !reader.IsStartElement())
					{
						if (addBracket)
						{
							foreach (calsavikCS_Bracket b in this)
							{
								if (b.BracketID == ib)
								{
									b.IBeamList.Add(new calsavikCS_Bracket.calsavikCS_IBeamList(sec, cover, num));
								}
							}
						}
					}
					switch (reader.Name)
					{
						case "PROVIDER":
							str = reader.ReadInnerXml().Trim();
							if ((calsavikEnumCountry)Enum.Parse(typeof(calsavikEnumCountry), str, true) == mCountry) addBracket = true;
							break;

						case "CODE":
							ib = reader.ReadInnerXml().Trim();
							break;

						case "SEC":
							str = reader.ReadInnerXml().Trim();
							// Unparsable SEC text sets num to 0.
							int.TryParse(str, out num);
							break;

						case "DB":
							sec = reader.ReadInnerXml().Trim();
							break;

						case "DP":
							str = reader.ReadInnerXml().Trim();
							// Unrecognised DP text keeps the previous coverage.
							switch (str)
							{
								case "FULL":
									cover = calsavikCS_Bracket.calsavikEnumBracketCoverage.Full; break;
								case "PARTIAL":
									cover = calsavikCS_Bracket.calsavikEnumBracketCoverage.Partial; break;
								case "TOP":
									cover = calsavikCS_Bracket.calsavikEnumBracketCoverage.Top; break;
							}
							break;
							
					}
				}
			}
			catch (Exception e) { throw new calsavikCS_Exception(e, "SourceNameRequired"); }

			return true;
		}
	}

	/// <summary>
	/// Product data for one bracket. The parser above fills it through the internal write-only
	/// setters, and callers read it through the public getters.
	/// </summary>
	public class calsavikCS_Bracket
	{
		/// <summary>
		/// The values are distinct bits, but the filters compare them with equality, not bit tests.
		/// </summary>
		public enum calsavikEnumBracketApplication
		{
			Any = 1,
			Joists = 1 << 1,
			Rafters = 1 << 2,
			RaftersWithSlope = 1 << 3
		}
		public enum calsavikEnumBracketCoverage
		{
			Full = 0,
			Partial = 1,
			Top = 2
		}

		public enum calsavikEnumSuitability
		{
			Solid = 1,
			IJoist = 1 << 1,
			/// <summary>
			/// Both is 3, the Solid and IJoist bits together. The filters test it as a separate
			/// value.
			/// </summary>
			Both = (1 << 1) + (1)
		};

		private string mBracketID;
		private int mNumHoles, mJoistHoles, mBearing;
		private double mBracketCapacity;
		private string mManufacturer;
		private calsavikEnumFastener mScrewType;
		/// <summary>
		/// Stays NotAssigned when NAILTYPE is absent or unlisted.
		/// </summary>
		private calsavikEnumFastener mNailType = calsavikEnumFastener.NotAssigned;
		private double mDRatio;
		private int mBminus, mDepth, mBreadth;
		private calsavikEnumSuitability mSuitability;
		private calsavikEnumBracketApplication mApplication;
		private List<calsavikCS_IBeamList> mIBeamList;

		internal calsavikEnumBracketApplication SetApplication { set { mApplication = value; } }
		internal calsavikEnumSuitability SetSuitability { set { mSuitability = value; } }
		internal int setBreadth { set { mBreadth = value; } }
		internal int setDepth { set { mDepth = value; } }
		internal int setBminus { set { mBminus = value; } }
		internal double setDRatio { set { mDRatio = value; } }
		internal calsavikEnumFastener setScrewType { set { mScrewType = value; } }
		internal calsavikEnumFastener setNailType { set { mNailType = value; } }
		internal string setManufacturer { set { mManufacturer = value; } }
		internal double setBracketCapacity { set { mBracketCapacity = value; } }
		internal int setBearing { set { mBearing = value; } }
		internal int setJoistHoles { set { mJoistHoles = value; } }
		internal int setNumHoles { set { mNumHoles = value; } }
		internal string setBracketID { set { mBracketID = value; } }

		/// <summary>
		/// Returns the first entry whose name equals Section once spaces are removed from both
		/// (case still counts) and whose section count equals reqNumSections, so "ABC 12" matches
		/// "ABC12". Returns null when no entry matches.
		/// </summary>
		public calsavikCS_IBeamList MemberSize(string Section, int reqNumSections)
		{
			foreach (calsavikCS_IBeamList i in mIBeamList)
			{
				if (i.IBEAM.Replace(" ", "") == Section.Replace(" ", "")
					& reqNumSections == i.NumSections) return i;
			}
			return null;
		}

		/// <summary>
		/// Creates an empty list on first read, so callers can add entries without a null check.
		/// </summary>
		public List<calsavikCS_IBeamList> IBeamList
		{
			get
			{
				if (mIBeamList == null)
				{
					mIBeamList = new List<calsavikCS_IBeamList>();
				}
				return mIBeamList;
			}
			set { mIBeamList = value; }
		}
		public calsavikEnumBracketApplication Application { get { return mApplication; } }
		public calsavikEnumSuitability Suitability { get { return mSuitability; } }
		public int Breadth { get { return mBreadth; } }
		public int Depth { get { return mDepth; } }
		public int Bminus { get { return mBminus; } }
		public double DRatio { get { return mDRatio; } }
		public calsavikEnumFastener ScrewType { get { return mScrewType; } }
		public calsavikEnumFastener NailType { get { return mNailType; } }
		public string Manufacturer { get { return mManufacturer; } }
		public double BracketCapacity { get { return mBracketCapacity; } }
		public int Bearing { get { return mBearing; } }
		public int JoistHoles { get { return mJoistHoles; } }
		public int NumHoles { get { return mNumHoles; } }
		public string BracketID { get { return mBracketID; } }


		/// <summary>
		/// An immutable set of three values: a section name, a coverage, and the number of sections
		/// the bracket takes for that section.
		/// </summary>
		public class calsavikCS_IBeamList
		{
			private string mIBeam;
			private calsavikEnumBracketCoverage mCoverage;
			private int mNumSections;

			public int NumSections
			{
				get { return mNumSections; }
			}

			public calsavikCS_IBeamList(string IBeam, calsavikEnumBracketCoverage Coverage, int inNumSections)
			{
				mIBeam = IBeam;
				mCoverage = Coverage;
				mNumSections = inNumSections;
			}

			public string IBEAM
			{
				get { return mIBeam; }
			}
			public calsavikEnumBracketCoverage Coverage
			{
				get { return mCoverage; }
			}

		}

	}
}
