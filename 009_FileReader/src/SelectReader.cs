/*
 * Loads a catalogue of refrigerants, families, envelope types, power supplies, motor codes,
 * drawings, compressors, performance records, condensing units, technical items and day/night
 * records from fixed-length binary record files under one path prefix into an IDataContainer.
 * LoadData calls the readers in a fixed order because later readers resolve ids against
 * collections filled by earlier ones, and each reader runs only while every reader before it has
 * returned true. Most files open with a header record carrying a tooling revision, which is
 * compared with the key file's version and with the revision read from header5.DWM, and the
 * outcome is written per file into VersionInfo.DataFileStatus. Compressors without a family are
 * kept in a hidden dictionary shared by three readers, so performance data and condensing units
 * can still use them although they never appear in data.Compressors.
 */
using SelectBusiness;
using SelectBusiness.SelectObjects;
using SelectBusiness.SelectObjects.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FileReader
{
	/// <summary>
	/// Holds only the path prefix; all loaded state goes into the container passed to LoadData, so
	/// one instance can load into several containers.
	/// </summary>
	public class SelectReader : SelectDataLoader
	{
		/// <summary>
		/// The header's data version must equal this value or its negative; the sign only marks
		/// internal data (see ReadHeader).
		/// </summary>
		private const int REQUIRED_DATA_VERSION = 850;
		/// <summary>
		/// Kind and sub-kind codes as stored in Draw6.DWM; GetDrawing compares them with ordinal
		/// string equality, so they must match the file's one- and two-character fields exactly.
		/// </summary>
		private const string DRAWING_KIND_COMPRESSOR = "c";
		private const string DRAWING_KIND_CONDUNIT = "u";
		private const string DRAWING_KIND_CONTROLVALVE = "v";
		private const string DRAWING_SUBKIND_2D = "2D";
		private const string DRAWING_SUBKIND_3D = "3D";
		private const string DRAWING_SUBKIND_PR = "PR";
		/// <summary>
		/// Passed to Encryption.AesDecryptStringFromBytes in ReadKeyFile to decrypt SelectOEM.key.
		/// </summary>
		private const string AES_KEY = "abcdefghijklmnop";

		/// <summary>
		/// Every file name is appended to this prefix by plain concatenation, so a folder path must
		/// already end with a directory separator.
		/// </summary>
		private readonly string _filepath;

		public SelectReader(string filepath)
		{
			this._filepath = filepath;
		}

		/// <summary>
		/// Returns true only if all readers succeeded; key problems are recorded in VersionInfo and
		/// never change the return value.
		/// </summary>
		public override bool LoadData(IDataContainer data)
		{
			// Runs first so KeyFileExists, KeyVersion and KeyExpiryDate are set before any reader
			// compares a file's tooling revision against them.
			this.ReadKeyFile(data);
			bool retVal = true;
			// Holds compressors that have no family: ReadCompressors fills it, ReadPerfData
			// attaches performance data and removes unusable entries, and ReadCondensingUnits
			// searches it first for a unit's compressor.
			Dictionary<int, Compressor> hidden = new Dictionary<int, Compressor>();

			// header
			retVal = this.ReadHeader(data);
			// The chain stops at the first reader that returns false. ReadHeader must come first
			// because it sets DataRevision and DataFilesRequireKey, which every later version
			// check uses.
			if (retVal) retVal = this.ReadEnvelopeHeaders(data);
			if (retVal) retVal = this.ReadMotorCodes(data);
			// Envelope types, motor codes and drawings must exist before compressors and
			// performance records, which look them up by index.
			if (retVal) retVal = this.ReadDrawings(data);

			// standard data
			if (retVal) retVal = this.ReadCompressors(data, hidden);
			// ReadPerfData attaches records to the compressors just stored and prunes those
			// without usable data; ReadCondensingUnits then finds unit compressors only among the
			// survivors.
			if (retVal) retVal = this.ReadPerfData(data, hidden);
			if (retVal) retVal = this.ReadCondensingUnits(data, hidden);

			// technical data
			if (retVal) retVal = this.ReadTechnicalData(data);
			// ReadTechnicalData needs both compressors and condensing units in place because it
			// assigns items to both; the day/night records depend on nothing else.
			if (retVal) retVal = this.ReadDayNightData(data);

			// verify key
			if (!data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey)
			{
				// These key checks run even when reading failed. When the data needs a key but no
				// key file exists, every per-file status is cleared and replaced by one NoKeyFile
				// entry.
				data.VersionInfo.DataFileStatus.Clear();
				data.VersionInfo.IsInvalidKey = true;
				data.VersionInfo.DataFileStatus["SelectOEM.key"] = "NoKeyFile";
			}
			// A key whose expiry is earlier than the current local time likewise replaces every
			// status with a single KeyExpired entry.
			if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && data.VersionInfo.KeyExpiryDate < DateTime.Now)
			{
				data.VersionInfo.DataFileStatus.Clear();
				data.VersionInfo.IsInvalidKey = true;
				data.VersionInfo.DataFileStatus["SelectOEM.key"] = "KeyExpired";
			}

			return retVal;
		}

		/// <summary>
		/// Reads header5.DWM: a first record with the data version and revision, then 43-byte
		/// entries each describing a refrigerant (id type R) or a family. It sets the VersionInfo
		/// fields every later reader compares against and returns false when the file cannot be
		/// read.
		/// </summary>
		private bool ReadHeader(IDataContainer data)
		{
			bool retVal = true;
			BinaryReader reader = null;
			// 43 bytes = UInt16 index (2) + 35-byte name + two single-byte codes + Single (4).
			int record_length = 43;
			string filepath = this._filepath + "header5.DWM";

			try
			{
				// The whole file is loaded into memory; a missing file raises
				// FileNotFoundException, an IOException, which the outer catch turns into false.
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					try
					{
						// check data version
						int versionInfo = reader.ReadInt16();
						// The header record is a signed version, a 35-byte text and two bytes that
						// are skipped, and the data revision as a Single.
						ReadVbString(reader, 35);
						reader.ReadByte();
						reader.ReadByte();
						double dataRevision = (double)reader.ReadSingle();

						bytesUsed = record_length;

						string DataInternalDataTag = String.Empty;
						// A negative version marks internal data, and such data requires a key
						// file.
						if (versionInfo < 0)
						{
							DataInternalDataTag = " [INTERNAL]";
							data.VersionInfo.DataFilesRequireKey = true;
						}

						data.VersionInfo.DataVersion = versionInfo;
						data.VersionInfo.DataRevision = (int)dataRevision;
						// Shows the version divided by 100 with two decimals; the Decimal built
						// from 1000 with scale 1 equals 100.0. Example: version -850 and revision
						// 3 give "8.50 / 3 [INTERNAL]"; the decimal separator follows the current
						// culture.
						data.VersionInfo.DataFullVersionInfo = String.Format("{0} / {1}{2}", (Math.Abs((Decimal)versionInfo / new Decimal(1000, 0, 0, false, (byte)1))).ToString("N2"), dataRevision, DataInternalDataTag);

						// A key mismatch takes precedence over a version mismatch. The revision is
						// truncated to int and signs are ignored on both sides, so revision 3.7
						// matches key version 3 or -3.
						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)dataRevision) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["header5.DWM"] = "InvalidKey";
						}
						// check data version in file
						else if (versionInfo != REQUIRED_DATA_VERSION && versionInfo != -REQUIRED_DATA_VERSION)
						{
							// Both 850 and -850 pass; any other version is recorded as
							// InvalidVersion, but the entries are still read.
							data.VersionInfo.DataFileStatus["header5.DWM"] = "InvalidVersion";
						}
						else
						{
							data.VersionInfo.DataFileStatus["header5.DWM"] = "OK";
						}
					}
					catch (IOException iox)
					{
						retVal = false;
					}

					// refIndex counts refrigerant entries in file order from 0 and is passed to
					// each Refrigerant; family entries do not advance it.
					int refIndex = 0;
					// Only whole 43-byte records are read, and a trailing partial record is
					// ignored. Example: a 225-byte file (43 × 5 + 10) yields the header plus four
					// entries.
					while (bytesUsed + record_length <= streamLength)
					{
						int faimyIndex = reader.ReadUInt16();
						string name = ReadVbString(reader, 35);
						char idType = (char)reader.ReadByte();
						char drawType = (char)reader.ReadByte();
						double temperature = (double)reader.ReadSingle();

						if (idType == 'R')
						{
							// Drawing type G on a refrigerant entry is read as D.
							if (drawType == 'G')
							{
								// check old data, should be 'D'
								drawType = 'D';
							}

							Refrigerant refrigerant = new Refrigerant(name, temperature, faimyIndex, drawType, refIndex);
							refIndex++;
							// Refrigerants are keyed by the object's index; a repeated key makes
							// Dictionary.Add throw ArgumentException, which the IOException
							// handlers here do not catch.
							data.Refrigerants.Add(refrigerant.index, refrigerant);
						}
						else
						{
							if (drawType == 'U')
							{
								// Unit families are offset by 100 from their file index, and
								// ReadCondensingUnits adds the same 100 to the family ids it
								// reads, so the two agree. Example: file index 7 becomes key 107.
								faimyIndex += 100;
							}

							Family family = new Family(name, faimyIndex, drawType, temperature, idType);
							// Only draw types C, H and U are stored; families with any other draw
							// type are read and discarded.
							switch (drawType)
							{
								case 'C':
								case 'H':
								case 'U': data.Families.Add(family.index, family); break;
							}
						}

						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				retVal = false;
				// file most likely doesn't exist
			}

			// After a successful read, each refrigerant is flagged by whether a file named prefix
			// + refrigerant name + .REF exists.
			if (retVal == true)
			{
				foreach (Refrigerant refrigerant in data.Refrigerants.Values)
				{
					string filename = string.Format("{0}{1}.REF", this._filepath, refrigerant.name);
					refrigerant.DataAvailable = File.Exists(filename);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Reads envtype5.DWM into envelope types and power supplies, which share one record
		/// layout. Special envelopes are kept only when a valid key is present.
		/// </summary>
		private bool ReadEnvelopeHeaders(IDataContainer data)
		{
			bool retVal = true;
			BinaryReader reader = null;
			// 39 bytes = 25-byte name + UInt16 + two Int16 + two Singles.
			int record_length = 39;
			string filepath = this._filepath + "envtype5.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						ReadVbString(reader, 25);
						reader.ReadUInt16();
						reader.ReadInt16();
						reader.ReadInt16();
						// The header record's first Single holds the tooling revision. Here a
						// mismatch with DataRevision also marks the key invalid, not only a
						// mismatch with the key version.
						double tooling = (double)reader.ReadSingle();
						reader.ReadSingle();

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["envtype5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["envtype5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["envtype5.DWM"] = "OK";
						}

						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						retVal = false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						string name = ReadVbString(reader, 25);
						int idType = (int)reader.ReadUInt16();
						int control = (int)reader.ReadInt16();
						int localization = (int)reader.ReadInt16();
						double intercept = (double)reader.ReadSingle();
						double slope = (double)reader.ReadSingle();

						// A localization below 40 marks an envelope type; 40 and above reuse the
						// record as a power supply.
						if (localization < 40)
						{
							// (9/17/2012) non special envelopes duplicated with indexes # 3 and 4
							if (localization != 3 && localization != 4 && localization != 10)
							{
								EnvelopeType envelope = new EnvelopeType(name, idType, localization, control != 0, intercept, slope);
								data.EnvelopeTypes.Add(envelope.index, envelope);
							}

							// special envelopes from main file
							if (localization == 3 || localization == 4 || localization == 10)
							{
								// get lputputs from file
								EnvelopeType envelope = new EnvelopeType(name, idType, localization, control != 0, intercept, slope);
								// Special envelopes are stored only when a key file exists, no
								// earlier check has marked the key invalid, and this file's own
								// status is OK; otherwise they are dropped.
								bool useSpecial = false;

								// check if we should add them
								useSpecial = data.VersionInfo.KeyFileExists && !data.VersionInfo.IsInvalidKey && data.VersionInfo.DataFileStatus["envtype5.DWM"] == "OK";
								if (useSpecial)
								{
									data.EnvelopeTypes.Add(envelope.index, envelope);
								}
							}
						}
						else
						{
							// For power supplies the slope field carries the frequency and the
							// intercept the phase, each rounded to the nearest integer (halves
							// round to even). Example: slope 49.99 and intercept 3.0 give
							// frequency 50 and phase 3.
							int frequency = (int)Math.Round(slope);
							int phase = (int)Math.Round(intercept);
							PowerSupply powerSupply = new PowerSupply(name, idType, frequency, phase, localization);
							data.PowerSupplies.Add(powerSupply.index, powerSupply);
						}

						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (Exception ex)
			{
				// Unlike most readers here, any exception, not only IOException, makes this method
				// return false.
				return false;
			}

			return retVal;
		}

		/// <summary>
		/// Reads comp5.DWM into compressors, resolving family, power supply, refrigerant, drawings
		/// and motor codes from collections loaded earlier. Visible compressors go to
		/// data.Compressors and family-less ones to hidden.
		/// </summary>
		private bool ReadCompressors(IDataContainer data, Dictionary<int, Compressor> hidden)
		{
			BinaryReader reader = null;
			// The fields read below add up to exactly 162 bytes, so each record ends where the
			// next begins without any skip.
			int record_length = 162;
			bool retVal = true;
			string filepath = this._filepath + "comp5.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						// Header record: 62 bytes skipped, the tooling Single at offset 62, then
						// the remaining 96 bytes (62 + 4 + 96 = 162).
						reader.ReadBytes(62);
						double tooling = (double)reader.ReadSingle();
						reader.ReadBytes(record_length - 66);

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["comp5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["comp5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["comp5.DWM"] = "OK";
						}

						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						return false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						int compIndex = (int)reader.ReadUInt16();
						int indAkel = (int)reader.ReadUInt16();
						string name = ReadVbString(reader, 25);
						reader.ReadByte();
						int idFamily = (int)reader.ReadInt16();
						int idRef = (int)reader.ReadInt16();
						int powerSupply = (int)reader.ReadInt16();
						// Twenty motor-code slots, one byte each; every byte is a motor-code index
						// that is looked up once the record has been read.
						byte[] motorCodes = new byte[20];
						for (int i = 0; i < 20; i++)
						{
							motorCodes[i] = reader.ReadByte();
						}
						int refState = (int)reader.ReadUInt16();
						int minRocAKEL = (int)reader.ReadUInt16();
						int maxRocAKEL = (int)reader.ReadUInt16();
						double minSST = (double)reader.ReadSingle();
						double lrlA = (double)reader.ReadSingle();
						double lrlN = (double)reader.ReadSingle();
						int capMod = (int)reader.ReadUInt16();
						int currLim = (int)reader.ReadUInt16();
						int relCap = (int)reader.ReadUInt16();
						int nt_66or50 = (int)reader.ReadUInt16();
						int nt_50orNothing = (int)reader.ReadUInt16();
						string modelName = ReadVbString(reader, 40);
						int appRange = (int)reader.ReadUInt16();
						int app = (int)reader.ReadByte(); // (Byte) Application (AC or HP) 0 : Refrigeration, 1: HP, 2: BOTH, 3 : WHY?
						string introtext = ReadVbString(reader, 35);

						// Lookups return null when nothing matches. A compressor without a
						// refrigerant is discarded; one without a family is still built but kept
						// only in hidden.
						Family family = GetFamily(idFamily, data);
						PowerSupply supply = GetSupply(powerSupply, data);
						Refrigerant refrigerant = GetRefrigerant(idRef, data);

						if (refrigerant != null)
						{
							Compressor compressor = new Compressor(name, indAkel, refState, minRocAKEL, maxRocAKEL, compIndex, capMod, currLim, relCap, nt_66or50, nt_50orNothing, modelName, minSST, lrlA, lrlN, app, introtext);
							compressor.Drawing2d = GetDrawing(compressor.idDraw2d, DRAWING_KIND_COMPRESSOR, DRAWING_SUBKIND_2D, data);
							compressor.Drawing3d = GetDrawing(compressor.idDraw3d, DRAWING_KIND_COMPRESSOR, DRAWING_SUBKIND_3D, data);
							// A positive nt_50orNothing replaces the photo-realism drawing id
							// before that drawing is looked up.
							if (nt_50orNothing > 0)
							{
								compressor.idDrawPr = nt_50orNothing;
							}
							compressor.PhotoRealismDrawing = GetDrawing(compressor.idDrawPr, DRAWING_KIND_COMPRESSOR, DRAWING_SUBKIND_PR, data);
							compressor.family = family;
							compressor.refrigerant = refrigerant;
							compressor.powerSupply = supply;
							compressor.appRange = appRange;

							// Slots whose byte matches no loaded motor code are skipped, so a
							// compressor can end up with fewer than 20 codes.
							for (int i = 0; i < 20; i++)
							{
								int code = (int)motorCodes[i];
								MotorCode motorCode = GetMotorCode(code, data);
								if (motorCode != null)
								{
									compressor.MotorCodes.Add(motorCode);
								}
							}

							// If the native motor code's value parses as an integer, it becomes
							// the nominal voltage; otherwise nominalVoltage is left unchanged.
							MotorCode nativeMotorCode = compressor.NativeMotorCode;
							if (nativeMotorCode != null)
							{
								int voltage;
								if (int.TryParse(nativeMotorCode.value, out voltage))
								{
									compressor.nominalVoltage = voltage;
								}
							}

							try
							{
								if (family != null)
								{
									// The first record with a given index wins; later duplicates
									// are dropped silently.
									if (!data.Compressors.ContainsKey(compressor.index))
									{
										data.Compressors.Add(compressor.index, compressor);

										// Compressors of family set 10 are flagged isHlr and also
										// get a condensing unit built from their own data.
										if (compressor.family.SetIndex == 10)
										{
											compressor.isHlr = true;
											AddHlrCompressor(data, compressor);
										}
									}
								}
								else
								{
									// A duplicate index in hidden throws ArgumentException, which
									// the empty catch below swallows, so there too the first
									// record is kept.
									hidden.Add(compressor.index, compressor);
								}
							}
							catch (ArgumentException)
							{
							}
						}

						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				return false;
			}

			return retVal;
		}

		/// <summary>
		/// Wraps an isHlr compressor as a condensing unit: model name, drawing ids, intro text,
		/// standard condition and spare-parts key come from the compressor, and its negated index
		/// is passed as the unit index. Drawings are looked up under the compressor kind, not the
		/// unit kind. The unit shares the compressor's family and MotorCode objects, and an
		/// existing unit with the same index is left in place.
		/// </summary>
		private void AddHlrCompressor(IDataContainer data, Compressor compressor)
		{
            // create a condensing unit
            CondensingUnit unit = new CondensingUnit(compressor.modelName, -compressor.index, compressor, 0, 0, 0, compressor.idDraw2d, compressor.idDraw3d, 
				compressor.idDrawPr, compressor.idIntroText, compressor.stdCond, 0, 0, compressor.SparePartsKey, 0, 'D', CuType.Normal);
			unit.Drawing2d = GetDrawing(unit.idDraw2d, DRAWING_KIND_COMPRESSOR, DRAWING_SUBKIND_2D, data);
			unit.Drawing3d = GetDrawing(unit.idDraw3d, DRAWING_KIND_COMPRESSOR, DRAWING_SUBKIND_3D, data);
			unit.PhotoRealismDrawing = GetDrawing(unit.idDrawPr, DRAWING_KIND_COMPRESSOR, DRAWING_SUBKIND_PR, data);
			unit.family = compressor.family;
			unit.appRange = compressor.appRange;
			foreach(var motorCode in compressor.MotorCodes)
			{
				unit.MotorCodes.Add(motorCode);
			}
			try
			{
				if (!data.CondensingUnits.ContainsKey(unit.index))
				{
					data.CondensingUnits.Add(unit.index, unit);
				}
			}
			catch (ArgumentException ae)
			{ }
		}

		/// <summary>
		/// Loads Draw6.DWM into the flat data.Drawings list. The first 40-byte record is skipped
		/// without a version check; each later one is a UInt16 index, 35-byte name, 1-byte kind and
		/// 2-byte sub-kind (2 + 35 + 1 + 2 = 40). Duplicates are kept, and GetDrawing returns the
		/// earliest match.
		/// </summary>
		private bool ReadDrawings(IDataContainer data)
		{
			bool retVal = true;
			BinaryReader reader = null;
			int record_length = 40;
			string filepath = this._filepath + "Draw6.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						reader.ReadBytes(record_length);
						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						retVal = false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						int index = (int)reader.ReadUInt16();
						string name = ReadVbString(reader, 35);
						string kind = ReadVbString(reader, 1);
						string subKind = ReadVbString(reader, 2);

						data.Drawings.Add(new DrawingData(index, name, kind, subKind));
						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				retVal = false;
				// file most likely doesn't exist
			}

			return retVal;
		}

		/// <summary>
		/// Loads motcod5.DWM into data.MotorCodes keyed by each code's index. Records are 70 bytes:
		/// UInt16 + strings of 3, 16, 15, 15 and 15 bytes + one Single, and the header record's
		/// tooling Single sits at offset 66.
		/// </summary>
		private bool ReadMotorCodes(IDataContainer data)
		{
			bool retVal = true;
			BinaryReader reader = null;
			int record_length = 70;
			string filepath = this._filepath + "motcod5.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						reader.ReadBytes(66);
						double tooling = (double)reader.ReadSingle();

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["motcod5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["motcod5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["motcod5.DWM"] = "OK";
						}

						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						retVal = false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						int indCode = (int)reader.ReadUInt16();
						string indType = ReadVbString(reader, 3);
						string indValue = ReadVbString(reader, 16);
						string indRef = ReadVbString(reader, 15);
						string indExt = ReadVbString(reader, 15);
						string indBitz = ReadVbString(reader, 15);
						double spd = (double)reader.ReadSingle();

						MotorCode motorCode = new MotorCode(indCode, indType, indValue, indRef, indExt, indBitz, spd);
						data.MotorCodes.Add(motorCode.index, motorCode);

						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				retVal = false;
				// file most likely doesn't exist
			}

			return retVal;
		}

		/// <summary>
		/// Reads crate5.DWM, then in this order reads RPM data, builds envelopes, applies each
		/// record's units, links records to visible and hidden compressors, reads envelope points,
		/// pulls out special envelopes and removes compressors that cannot be used. Records are
		/// keyed by their own index; compressors reach theirs through bks_idx, id_66or50 and id_33.
		/// </summary>
		private bool ReadPerfData(IDataContainer data, Dictionary<int, Compressor> hidden)
		{
			bool retVal = true;
			Dictionary<int, PerformanceData> performanceDatas = new Dictionary<int, PerformanceData>();
			// Each record's units by envelope number, applied once CreateEnvelopes has made them.
			Dictionary<PerformanceData, MeasurementUnits[]> envelopeUnits = new Dictionary<PerformanceData, MeasurementUnits[]>();
			// Removals are collected and applied at the end, because removing from a dictionary
			// while enumerating its Values throws InvalidOperationException.
			List<Compressor> removeList = new List<Compressor>();
			List<Compressor> removeHiddenList = new List<Compressor>();
			BinaryReader reader = null;
			// For a used record the fields below add up to exactly 478 bytes; a record with index
			// 0 is skipped as the 476 bytes after its 2-byte index.
			int record_length = 478;
			string filepath = this._filepath + "crate5.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						// Header record: 4 bytes, the tooling revision as a Double, then 466 bytes
						// (4 + 8 + 466 = 478). Unlike the other files, this revision is stored as
						// a Double.
						reader.ReadBytes(4);
						double toolingVersion = reader.ReadDouble();
						reader.ReadBytes(record_length - 12);

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)toolingVersion) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["crate5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)toolingVersion) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["crate5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["crate5.DWM"] = "OK";
						}

						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						return false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						int dataIndex = (int)reader.ReadUInt16();
						// Index 0 marks an unused slot.
						if (dataIndex > 0)
						{
							int idAkel = (int)reader.ReadInt16();
							PerformanceData datas = new PerformanceData();
							// Only the first record per index goes into performanceDatas. A later
							// duplicate is still read, which keeps alignment, and gets a units
							// entry, but it never receives envelopes and no compressor can reach
							// it.
							if (!performanceDatas.ContainsKey(dataIndex))
							{
								performanceDatas.Add(dataIndex, datas);
							}
							datas.index = dataIndex;
							datas.disp = reader.ReadDouble();
							datas.disp_total = reader.ReadDouble();
							datas.maxpower = reader.ReadDouble();
							datas.maxDisTemp = reader.ReadDouble();
							datas.minps = reader.ReadDouble();
							datas.maxpr = reader.ReadDouble();
							datas.minpdiff = reader.ReadDouble();
							datas.minpd = reader.ReadDouble();
							datas.maxpd = reader.ReadDouble();
							byte compTyp = reader.ReadByte();
							// Raw codes are cast to the enums without a range check, so an unknown
							// code becomes an unnamed enum value.
							datas.comp_typ = (CompressorType)compTyp;
							int compSubTyp = reader.ReadInt16();
							datas.comp_sub_typ = (CompressorSubType)compSubTyp;
							datas.rotind = reader.ReadSingle();
							byte validData = reader.ReadByte();
							datas.valid_data = validData;
							for (int i = 0; i < 10; i++)
							{
								datas.coeffCap[i] = reader.ReadDouble();
							}
							for (int i = 0; i < 10; i++)
							{
								datas.coeffPel[i] = reader.ReadDouble();
							}
							for (int i = 0; i < 10; i++)
							{
								datas.coeffI[i] = reader.ReadDouble();
							}
							for (int i = 0; i < 10; i++)
							{
								datas.coeffMf[i] = reader.ReadDouble();
							}
							for (int i = 0; i < 4; i++)
							{
								datas.coeffStatus[i] = reader.ReadInt16();
							}
							datas.speed = (int)reader.ReadUInt16();
							datas.tempType = (int)reader.ReadInt16();
							datas.gasTemp = reader.ReadSingle();
							datas.subcooling = reader.ReadSingle();
							datas.frequence = reader.ReadInt16();
							datas.status = reader.ReadInt16();

							List<int> envIndex = new List<int>();
							for (int i = 0; i < 6; i++)
							{
								envIndex.Add((int)reader.ReadUInt16());
							}
							// Six envelope-header indexes; CreateEnvelopes turns each usable one
							// into an envelope for that slot.
							datas.envHeaderIndexes = envIndex.ToArray();

							// units
							envelopeUnits[datas] = new MeasurementUnits[6];
							// One unit byte per envelope slot: 2 is Imperial, 3 is PSI, and
							// anything else, including 0 and 1, is SI. They are held aside because
							// the envelopes do not exist yet.
							for (int i = 0; i < 6; i++)
							{
								// UnitBPT
								byte unitId = reader.ReadByte();
								MeasurementUnits units = MeasurementUnits.SI;
								if (unitId == 2)
								{
									units = MeasurementUnits.Imperial;
								}
								else if (unitId == 3)
								{
									units = MeasurementUnits.PSI;
								}

								envelopeUnits[datas][i] = units;
							}

							datas.gFactor = reader.ReadSingle();
							datas.spare1 = reader.ReadDouble();
							datas.MinimumSuperheat = reader.ReadDouble();
							datas.gFactor2 = reader.ReadSingle();
							datas.MinimumSuperheatRiskZone = reader.ReadDouble();
						}
						else
						{
							reader.ReadBytes(record_length - 2);
						}

						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				retVal = false;
			}

			// RPM data is read before envelopes are created so that CreateEnvelopes already sees
			// CapControlData when it decides useNx2.
			if (retVal == true)
			{
				retVal = this.ReadRPMData(performanceDatas, data);
			}

			// create envelopes
			this.CreateEnvelopes(data, ref performanceDatas);
			// Envelopes are built even if reading failed. Each envelope takes the unit stored at
			// its number, so an envelope numbered 3 gets the fourth unit byte of its record.
			foreach (KeyValuePair<PerformanceData, MeasurementUnits[]> recordUnits in envelopeUnits)
			{
				foreach (Envelope env in recordUnits.Key.envelopeList)
				{
					env.units = recordUnits.Value[env.number];
				}
			}

			foreach (Compressor compressor in data.Compressors.Values)
			{
				PerformanceData perfData;
				// Compressors are matched by bks_idx, and one with no matching record is removed.
				if (performanceDatas.TryGetValue(compressor.bks_idx, out perfData))
				{
					compressor.data = perfData;
                    // Non-open compressors need a power supply; open ones are kept without one.
                    if (compressor.powerSupply == null && perfData.comp_typ != CompressorType.OPEN) // no power supply defined
                    {
                        removeList.Add(compressor);
                    }
                    else
					{                        
						// set envelope units
						foreach (Envelope env in perfData.envelopeList)
						{
							// isPressure is set on the shared record's envelopes, so when several
							// compressors use one record, the last one processed decides the
							// value.
							env.isPressure = compressor.isTL();
						}

						// load altenrate compressor
						if (compressor.id_66or50 != 0)
						{
							// Alternate records are looked up only when id_66or50 is nonzero, and
							// id_33 only inside that branch; an id with no record leaves loaded66
							// or loaded33 unset.
							if (performanceDatas.TryGetValue(compressor.id_66or50, out perfData))
							{
								compressor.loaded66 = perfData;
							}
							if (compressor.id_33 != 0)
							{
								if (performanceDatas.TryGetValue(compressor.id_33, out perfData))
								{
									compressor.loaded33 = perfData;
								}
							}
						}
					}
				}
				else
				{
					removeList.Add(compressor);
				}
			}

			// Hidden compressors get the same treatment, except that id_66or50 must be positive
			// and id_33 is looked up without a zero check; an id_33 of 0 finds nothing because no
			// record with index 0 is ever stored.
			foreach (Compressor hiddenCompressor in hidden.Values)
			{
				PerformanceData perfData;
				if (performanceDatas.TryGetValue(hiddenCompressor.bks_idx, out perfData))
				{
					hiddenCompressor.data = perfData;
					if (hiddenCompressor.powerSupply == null && perfData.comp_typ != CompressorType.OPEN) // no power supply defined
					{
						removeHiddenList.Add(hiddenCompressor);
					}
					else
					{
						// set envelope units
						foreach (Envelope env in perfData.envelopeList)
						{
							env.isPressure = hiddenCompressor.isTL();
						}

						// load altenrate compressor
						if (hiddenCompressor.id_66or50 > 0)
						{
							if (performanceDatas.TryGetValue(hiddenCompressor.id_66or50, out perfData))
							{
								hiddenCompressor.loaded66 = perfData;
							}
							if (performanceDatas.TryGetValue(hiddenCompressor.id_33, out perfData))
							{
								hiddenCompressor.loaded33 = perfData;
							}
						}
					}
				}
				else
				{
					removeHiddenList.Add(hiddenCompressor);
				}
			}

			if (retVal == true)
			{
				// Points are read only if everything so far succeeded, and only after the
				// envelopes exist, since each point is added to an envelope found by number.
				retVal = this.ReadEnvelopeData(performanceDatas, data);
			}

			// assign special envelopes
			if (retVal == true)
			{
				// Header control codes pick out special envelopes: 7 is the maximum superheat
				// envelope, 5 or 21 the maximum power line, 27 the controlled discharge envelope.
				// If several match, the last one in the list wins. Each is then taken out of
				// envelopeList with its points intact, and invalid envelopes are removed.
				foreach (PerformanceData perfData in performanceDatas.Values)
				{
					foreach (Envelope env in perfData.envelopeList)
					{
						if (env.header.control == 7)
						{
							perfData.MaximumSuperheatEnvelope = env;
						}
						else if (env.header.control == 5 || env.header.control == 21)
						{
							perfData.maxPowLine = env;
						}
						else if (env.header.control == 27)
						{
							perfData.ControlledDischargeEnvelope = env;
						}
					}

					if (perfData.MaximumSuperheatEnvelope != null && perfData.envelopeList.Contains(perfData.MaximumSuperheatEnvelope))
					{
						perfData.envelopeList.Remove(perfData.MaximumSuperheatEnvelope);
					}

					if (perfData.maxPowLine != null && perfData.envelopeList.Contains(perfData.maxPowLine))
					{
						perfData.envelopeList.Remove(perfData.maxPowLine);
					}

					if (perfData.ControlledDischargeEnvelope != null && perfData.envelopeList.Contains(perfData.ControlledDischargeEnvelope))
					{
						perfData.envelopeList.Remove(perfData.ControlledDischargeEnvelope);
					}

					perfData.envelopeList.RemoveAll(Envelope.isInvalid);
				}
			}

			// Removal comes last, so removed compressors still had data assigned above but are no
			// longer in the container.
			foreach (Compressor c in removeList)
			{
				data.Compressors.Remove(c.index);
			}

			foreach (Compressor c in removeHiddenList)
			{
				hidden.Remove(c.index);
			}

			return retVal;
		}

		/// <summary>
		/// Builds each record's envelopes from its six header indexes. Slots that are 0, or whose
		/// header is not in data.EnvelopeTypes, are skipped; special headers dropped by
		/// ReadEnvelopeHeaders fall out here.
		/// </summary>
		private void CreateEnvelopes(IDataContainer data, ref Dictionary<int, PerformanceData> performList)
		{
			foreach (PerformanceData perfData in performList.Values)
			{
				// useNx2 is true only when RPM data exists and its control kind is method1.
				bool useNx2 = false;
				if (perfData.CapControlData != null)
				{
					useNx2 = perfData.CapControlData.CapControlKind == CapControlMethod.method1;
				}

				for (int i = 0; i < 6; i++)
				{
					if (perfData.envHeaderIndexes[i] > 0)
					{
						EnvelopeType envelopeType = GetEnvelopeHeader(perfData.envHeaderIndexes[i], data);
						if (envelopeType != null)
						{
							// Variable-speed records (speed > 0) get a VariableEnvelope only for
							// even slots 0, 2 and 4, and ReadEnvelopeData folds extra points from
							// odd rows into those. Fixed-speed records get one Envelope per usable
							// slot.
							if (perfData.speed > 0)
							{
								if (i % 2 == 0)
								{
									VariableEnvelope rpmEnvelope = new VariableEnvelope(envelopeType, i, perfData.speed, useNx2);
									perfData.envelopeList.Add(rpmEnvelope);
								}
							}
							else
							{
								Envelope fixedEnvelope = new Envelope(envelopeType, i);
								perfData.envelopeList.Add(fixedEnvelope);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds points from envdata5.DWM to envelopes already built by CreateEnvelopes. Each
		/// 15-byte record is a UInt16 record index, byte row, Int16 temperature type, two Singles
		/// and a UInt16 extra value (2 + 1 + 2 + 4 + 4 + 2 = 15); records for unknown indexes are
		/// skipped as 13 bytes.
		/// </summary>
		private bool ReadEnvelopeData(Dictionary<int, PerformanceData> performList, IDataContainer data)
		{
			bool retVal = true;
			BinaryReader reader = null;
			List<EnvPoint> points = new List<EnvPoint>();
			int record_length = 15;
			string filepath = this._filepath + "envdata5.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						// Header record: 5 bytes, the tooling Single at offset 5, then 6 bytes (5
						// + 4 + 6 = 15).
						reader.ReadBytes(5);
						float toolingRefrUsed = reader.ReadSingle();
						reader.ReadBytes(record_length - 9);

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)toolingRefrUsed) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["envdata5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)toolingRefrUsed) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["envdata5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["envdata5.DWM"] = "OK";
						}

						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						retVal = false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						int perfDataIndex = (int)reader.ReadUInt16();
						PerformanceData performData;
						if (performList.TryGetValue(perfDataIndex, out performData))
						{
							byte row = reader.ReadByte();
							int tempType = (int)reader.ReadInt16();
							double x = (double)reader.ReadSingle();
							double y = (double)reader.ReadSingle();
							int additional = (int)reader.ReadUInt16();

							// find the correct envelope
							Envelope reqEnvelope = null;
							int reqNumber = (int)row;
							// Points with a nonzero extra value go to the even envelope at or
							// below their row: row 3 maps to 2 and row 4 to 4. Other points go to
							// the envelope numbered as their row, so with variable speed an odd
							// row finds nothing and the point is dropped.
							if (additional > 0)
							{
								// special points are added with the regular points at position oddnumber + 1
								reqNumber = ((int)row / 2) * 2;
							}

							// With no break, the last envelope carrying the wanted number is used.
							foreach (Envelope envelope in performData.envelopeList)
							{
								if (envelope.number == reqNumber)
								{
									reqEnvelope = envelope;
								}
							}

							if (reqEnvelope != null)
							{
								// A temperature type of 0 is passed as true; the row and extra
								// value are kept on the point.
								EnvPoint point = new EnvPoint(x, y, tempType == 0, 'N', (int)row, additional);
								reqEnvelope.add(point);
							}
						}
						else
						{
							reader.ReadBytes(record_length - 2);
						}
						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// Attaches capacity-control data from rpmdata.DWM to performance records. The first
		/// 324-byte record is skipped without a version check; each later one is a UInt16 index,
		/// Int16 control type and 40 Doubles (2 + 2 + 320 = 324), and an unknown index skips the
		/// remaining 320 bytes.
		/// </summary>
		private bool ReadRPMData(Dictionary<int, PerformanceData> performList, IDataContainer data)
		{
			bool retVal = true;
			BinaryReader reader = null;
			int record_length = 324;
			string filepath = this._filepath + "rpmdata.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						reader.ReadBytes(record_length);
						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						retVal = false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						int RpmIndex = (int)reader.ReadUInt16();
						int controlType = (int)reader.ReadInt16();

						PerformanceData performData;
						if (performList.TryGetValue(RpmIndex, out performData))
						{
							double[] grid = new double[10 * 4];
							for (int i = 0; i < 40; i++)
							{
								grid[i] = reader.ReadDouble();
							}

							performData.CapControlData = new CapacityControlObject(controlType, grid);

							// Control type 1 marks the record's current envelopes as using RPM;
							// any other type clears the flag on them.
							foreach (Envelope envelope in performData.envelopeList)
							{
								envelope.useRPM = controlType == 1;
							}
						}
						else
						{
							reader.ReadBytes(record_length - 4);
						}

						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// Reads cond5.DWM and builds condensing units around compressors that are already loaded.
		/// Each 179-byte record carries the unit fields, 20 motor-code bytes and CO2 parameters,
		/// and the fields read add up to exactly 179.
		/// </summary>
		private bool ReadCondensingUnits(IDataContainer data, Dictionary<int, Compressor> hidden)
		{
			BinaryReader reader = null;
			int record_length = 179;
			bool retVal = true;
			string filepath = this._filepath + "cond5.DWM";

			try
			{
				byte[] data_bytes = File.ReadAllBytes(filepath);
				using (MemoryStream data_stream = new MemoryStream(data_bytes))
				{
					reader = new BinaryReader(data_stream);
					long streamLength = data_bytes.Length;
					long bytesUsed = 0;

					// ignore first line
					try
					{
						// Header record: 52 bytes, the tooling Single at offset 52, then 123 bytes
						// (52 + 4 + 123 = 179).
						reader.ReadBytes(52);
						double tooling = (double)reader.ReadSingle();
						reader.ReadBytes(record_length - 56);

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["cond5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)tooling) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["cond5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["cond5.DWM"] = "OK";
						}

						bytesUsed = record_length;
					}
					catch (IOException iox)
					{
						return false;
					}

					while (bytesUsed + record_length <= streamLength)
					{
						int index = (int)reader.ReadUInt16();
						string name = ReadVbString(reader, 25);
						reader.ReadByte();
						// Gets the same +100 offset that ReadHeader gives U families, so a stored
						// 7 finds family 107.
						int idFamily = (int)(reader.ReadInt16() + 100);
						int compIdx = (int)reader.ReadUInt16();
						byte[] motorCodes = new byte[20];
						for (int i = 0; i < 20; i++)
						{
							motorCodes[i] = reader.ReadByte();
						}
						double minSST = (double)reader.ReadSingle();
						double lrlA = (double)reader.ReadSingle();
						int capMod = (int)reader.ReadUInt16();
						int currLim = (int)reader.ReadUInt16();
						int relCap = (int)reader.ReadUInt16();
						int nt_66or50 = (int)reader.ReadUInt16();
						string modelName = ReadVbString(reader, 40);
						int app = (int)reader.ReadUInt16();
						byte condenserFan = reader.ReadByte();
						double liquidLoss = (double)reader.ReadSingle();
						int liquidInjection = (int)reader.ReadUInt16();
						string introtext = ReadVbString(reader, 35);
						int aspirType = (int)reader.ReadByte();
						char dataType = (char)reader.ReadByte();
						byte cuType = reader.ReadByte();
						double liqRecPressure = (double)reader.ReadSingle();
						int funMinSpeed = (int)reader.ReadInt16();
						int funMaxSpeed = (int)reader.ReadInt16();
						double dtMinSlope = (double)reader.ReadSingle();
						double dtMinK = (double)reader.ReadSingle();
						double dtMaxSlope = (double)reader.ReadSingle();
						double dtMaxK = (double)reader.ReadSingle();

						// CO2 parameters are attached to every unit, whatever its cuType.
						Co2UnitData co2Unit = new Co2UnitData()
						{
							LiqReceiverPressure = liqRecPressure,
							FunctionMinSpeed = funMinSpeed,
							FunctionMaxSpeed = funMaxSpeed,
							DeltaTMinSpeedFirstDegreeTermCoeff = dtMinSlope,
							DeltaTMinSpeedConstantTerm = dtMinK,
							DeltaTMaxSpeedFirstDegreeTermCoeff = dtMaxSlope,
							DeltaTMaxSpeedConstantTerm = dtMaxK
						};

						Family family = GetFamily(idFamily, data);
						// The compressor is matched on nonUniqueId, first among hidden compressors
						// and then among visible ones; FirstOrDefault takes the first match in
						// dictionary enumeration order.
						Compressor compressor = (from Compressor c in hidden.Select(c => c.Value)
												 where c.nonUniqueId == compIdx
												 select c).FirstOrDefault();

						if (compressor == null)
						{
							compressor = (from Compressor c in data.Compressors.Select(c => c.Value)
										  where c.nonUniqueId == compIdx
										  select c).FirstOrDefault();
						}

						// A unit is created only when both its family and its compressor are
						// found; otherwise the record is dropped.
						if (family != null && compressor != null)
						{
							// A cuType byte of 1 makes a CO2 unit, and any other value a normal
							// one.
							CondensingUnit condUnit = new CondensingUnit(name, index, compressor, minSST,
								lrlA, capMod, currLim, relCap, nt_66or50, modelName, (int)condenserFan, liquidLoss, liquidInjection, introtext, 
								aspirType, dataType, cuType == 1 ? CuType.CO2 : CuType.Normal);
							condUnit.Co2Data = co2Unit;
							condUnit.Drawing2d = GetDrawing(condUnit.idDraw2d, DRAWING_KIND_CONDUNIT, DRAWING_SUBKIND_2D, data);
							condUnit.Drawing3d = GetDrawing(condUnit.idDraw3d, DRAWING_KIND_CONDUNIT, DRAWING_SUBKIND_3D, data);
							condUnit.PhotoRealismDrawing = GetDrawing(condUnit.idDrawPr, DRAWING_KIND_CONDUNIT, DRAWING_SUBKIND_PR, data);
							condUnit.family = family;
							condUnit.appRange = compressor.appRange;
							for (int i = 0; i < 20; i++)
							{
								int code = (int)motorCodes[i];
								MotorCode motorCode = GetMotorCode(code, data);
								if (motorCode != null)
								{
									condUnit.MotorCodes.Add(motorCode);
								}
							}
							try
							{
								// An existing unit with the same index, such as one made by
								// AddHlrCompressor, is kept.
								if (!data.CondensingUnits.ContainsKey(condUnit.index))
								{
									data.CondensingUnits.Add(condUnit.index, condUnit);
								}
							}
							catch (ArgumentException e)
							{
							}
						}
						bytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				return false;
			}
			return retVal;
		}

		/// <summary>
		/// Reads header25.DWM for tech headers, compTech5.DWM and condTech5.DWM for electrical and
		/// mechanical items, and access5.DWM for accessories, then assigns the items to compressors
		/// and condensing units. Any read failure returns false at once, before anything is
		/// assigned. Items are grouped by their header's IdType (C, M or R) into dictionaries keyed
		/// by item Index, and each entity pulls lists by the key that matches that IdType.
		/// </summary>
		private bool ReadTechnicalData(IDataContainer data)
		{
			BinaryReader reader = null;
			bool retVal = true;
			// Header records are 4 bytes: UInt16 key, kind byte, id-type byte. The first record is
			// skipped without a version check.
			int record_length = 4;
			string filepath = this._filepath + "header25.DWM";

			byte[] dataBytes;
			long StreamLength, BytesUsed;

			int total, channel, unit;
			char kind, idType;
			TechHeader techHeader;

			// Tech header data
			try
			{
				filepath = this._filepath + "header25.DWM";
				dataBytes = File.ReadAllBytes(filepath);
				using (MemoryStream dataStream = new MemoryStream(dataBytes))
				{
					reader = new BinaryReader(dataStream);
					StreamLength = dataBytes.Length;
					BytesUsed = 0;

					try
					{
						reader.ReadBytes(record_length);
						BytesUsed = record_length;
					}
					catch (IOException iox)
					{
						return false;
					}

					while (BytesUsed + record_length <= StreamLength)
					{
						total = reader.ReadUInt16();
						kind = (char)reader.ReadByte();
						idType = (char)reader.ReadByte();
						techHeader = new TechHeader(total, kind, idType);
						// Headers are keyed by their first field; a repeated key makes Add throw
						// ArgumentException, which is not caught here.
						data.TechHeaders.Add(total, techHeader);
						BytesUsed += record_length;
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				return false;
			}

			// Compressor Tech Electrical
			Dictionary<int, List<TechItem>> compMechSearchC = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> compMechSearchM = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> compMechSearchR = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> compElecSearchC = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> compElecSearchM = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> compElecSearchR = new Dictionary<int, List<TechItem>>();
			// 43 bytes: UInt16 unit, UInt16 channel, 35-byte text, Single value. The header record
			// keeps its tooling Single in its last 4 bytes (39 + 4).
			record_length = 43;
			filepath = this._filepath + "compTech5.DWM";
			reader = null;
			try
			{
				dataBytes = File.ReadAllBytes(filepath);
				using (MemoryStream dataStream = new MemoryStream(dataBytes))
				{
					reader = new BinaryReader(dataStream);
					StreamLength = dataBytes.Length;
					BytesUsed = 0;

					try
					{
						reader.ReadBytes(record_length - 4);
						double toolingRefrUsed = reader.ReadSingle();

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)toolingRefrUsed) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["comptech5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)toolingRefrUsed) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["comptech5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["comptech5.DWM"] = "OK";
						}

						BytesUsed = record_length;
					}
					catch (IOException iox)
					{
						return false;
					}

					// total numbers the item records from 1 in file order. The for form matters:
					// continue still runs BytesUsed += record_length, and every field is read
					// before any switch, so a skipped record keeps alignment.
					total = 0;
					for (; BytesUsed + record_length <= StreamLength; BytesUsed += record_length)
					{
						total++;
						unit = reader.ReadUInt16();
						channel = reader.ReadUInt16();
						string text = ReadVbString(reader, 35);
						double value = (double)reader.ReadSingle();

						// Items whose channel has no tech header are dropped. TechKind E or e
						// files an item as electrical and M or m as mechanical, anything else is
						// dropped, and the header's IdType C, M or R picks the dictionary.
						if (data.TechHeaders.ContainsKey(channel))
						{
							TechItem techItem;
							if (data.TechHeaders[channel] is TechHeader techReqHeader)
							{
								// C marks a compressor item; condTech5 items get U in this
								// position.
								techItem = new TechItem(unit, text, techReqHeader.TechKind, 'C', value, 0, techReqHeader, total);
								switch (techReqHeader.TechKind)
								{
									case 'E':
									case 'e':
										switch (techItem.Header.IdType)
										{
											case 'C':
												if (!compElecSearchC.ContainsKey(techItem.Index))
												{
													compElecSearchC[techItem.Index] = new List<TechItem>();
												}
												compElecSearchC[techItem.Index].Add(techItem);
												break;

											case 'M':
												if (!compElecSearchM.ContainsKey(techItem.Index))
												{
													compElecSearchM[techItem.Index] = new List<TechItem>();
												}
												compElecSearchM[techItem.Index].Add(techItem);
												break;

											case 'R':
												if (!compElecSearchR.ContainsKey(techItem.Index))
												{
													compElecSearchR[techItem.Index] = new List<TechItem>();
												}
												compElecSearchR[techItem.Index].Add(techItem);
												break;

											default: continue;
										}
										break;

									case 'M':
									case 'm':
										switch (techItem.Header.IdType)
										{
											case 'C':
												if (!compMechSearchC.ContainsKey(techItem.Index))
												{
													compMechSearchC[techItem.Index] = new List<TechItem>();
												}
												compMechSearchC[techItem.Index].Add(techItem);
												break;

											case 'M':
												if (!compMechSearchM.ContainsKey(techItem.Index))
												{
													compMechSearchM[techItem.Index] = new List<TechItem>();
												}
												compMechSearchM[techItem.Index].Add(techItem);
												break;

											case 'R':
												if (!compMechSearchR.ContainsKey(techItem.Index))
												{
													compMechSearchR[techItem.Index] = new List<TechItem>();
												}
												compMechSearchR[techItem.Index].Add(techItem);
												break;

											default: continue;
										}
										break;

									default: continue;
								}
							}
						}
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				return false;
			}

			// Condensing Unit Tech Electrical
			Dictionary<int, List<TechItem>> condUnitMechSearchC = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> condUnitMechSearchM = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> condUnitMechSearchR = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> condUnitElecSearchC = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> condUnitElecSearchM = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> condUnitElecSearchR = new Dictionary<int, List<TechItem>>();
			// condTech5.DWM uses the same 43-byte layout as compTech5.DWM.
			if (record_length > 43)
			{
				record_length = 43;
			}
			filepath = this._filepath + "condTech5.DWM";
			reader = null;
			try
			{
				dataBytes = File.ReadAllBytes(filepath);
				using (MemoryStream dataStream = new MemoryStream(dataBytes))
				{
					reader = new BinaryReader(dataStream);
					StreamLength = dataBytes.Length;
					BytesUsed = 0;

					try
					{
						reader.ReadBytes(record_length - 4);
						double toolingRefrUsed = reader.ReadSingle();

						if (data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey && Math.Abs((int)toolingRefrUsed) != Math.Abs(data.VersionInfo.KeyVersion))
						{
							data.VersionInfo.IsInvalidKey = true;
							data.VersionInfo.DataFileStatus["condtech5.DWM"] = "InvalidKey";
						}
						else if (Math.Abs((int)toolingRefrUsed) != Math.Abs(data.VersionInfo.DataRevision))
						{
							data.VersionInfo.DataFileStatus["condtech5.DWM"] = "InvalidVersion";
							data.VersionInfo.IsInvalidKey = true;
						}
						else
						{
							data.VersionInfo.DataFileStatus["condtech5.DWM"] = "OK";
						}

						BytesUsed = record_length;
					}
					catch (IOException iox)
					{
						return false;
					}

					total = 0;
					for (; BytesUsed + record_length <= StreamLength; BytesUsed += record_length)
					{
						total++;
						unit = reader.ReadUInt16();
						channel = reader.ReadUInt16();
						string text = ReadVbString(reader, 35);
						double value = (double)reader.ReadSingle();

						if (data.TechHeaders.ContainsKey(channel))
						{
							TechItem techItem;
							if (data.TechHeaders[channel] is TechHeader techCondHeader)
							{
								techItem = new TechItem(unit, text, techCondHeader.TechKind, 'U', value, 0, techCondHeader, total);
								switch (techCondHeader.TechKind)
								{
									case 'E':
									case 'e':
										switch (techItem.Header.IdType)
										{
											case 'C':
												if (!condUnitElecSearchC.ContainsKey(techItem.Index))
												{
													condUnitElecSearchC[techItem.Index] = new List<TechItem>();
												}
												condUnitElecSearchC[techItem.Index].Add(techItem);
												break;

											case 'M':
												if (!condUnitElecSearchM.ContainsKey(techItem.Index))
												{
													condUnitElecSearchM[techItem.Index] = new List<TechItem>();
												}
												condUnitElecSearchM[techItem.Index].Add(techItem);
												break;

											case 'R':
												if (!condUnitElecSearchR.ContainsKey(techItem.Index))
												{
													condUnitElecSearchR[techItem.Index] = new List<TechItem>();
												}
												condUnitElecSearchR[techItem.Index].Add(techItem);
												break;

											default: continue;
										}
										break;

									case 'M':
									case 'm':
										switch (techItem.Header.IdType)
										{
											case 'C':
												if (!condUnitMechSearchC.ContainsKey(techItem.Index))
												{
													condUnitMechSearchC[techItem.Index] = new List<TechItem>();
												}
												condUnitMechSearchC[techItem.Index].Add(techItem);
												break;

											case 'M':
												if (!condUnitMechSearchM.ContainsKey(techItem.Index))
												{
													condUnitMechSearchM[techItem.Index] = new List<TechItem>();
												}
												condUnitMechSearchM[techItem.Index].Add(techItem);
												break;

											case 'R':
												if (!condUnitMechSearchR.ContainsKey(techItem.Index))
												{
													condUnitMechSearchR[techItem.Index] = new List<TechItem>();
												}
												condUnitMechSearchR[techItem.Index].Add(techItem);
												break;

											default: continue;
										}
										break;

									default: continue;
								}
							}
						}
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				return false;
			}

			// Tech data access
			Dictionary<int, List<TechItem>> accIncSearchC = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> accIncSearchM = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> accIncSearchR = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> accOptSearchC = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> accOptSearchM = new Dictionary<int, List<TechItem>>();
			Dictionary<int, List<TechItem>> accOptSearchR = new Dictionary<int, List<TechItem>>();
			// 8-byte records: UInt16 unit, UInt16 channel, UInt16 refrigerant, kind byte, id-type
			// byte. The first record is skipped without a version check.
			record_length = 8;
			filepath = this._filepath + "access5.DWM";
			reader = null;
			try
			{
				dataBytes = File.ReadAllBytes(filepath);
				using (MemoryStream dataStream = new MemoryStream(dataBytes))
				{
					reader = new BinaryReader(dataStream);
					StreamLength = dataBytes.Length;
					BytesUsed = 0;

					try
					{
						reader.ReadBytes(record_length);
						BytesUsed = record_length;
					}
					catch (IOException iox)
					{
						return false;
					}

					total = 0;
					for (; BytesUsed + record_length <= StreamLength; BytesUsed += record_length)
					{
						total++;
						unit = reader.ReadUInt16();
						channel = reader.ReadUInt16();
						int refrigUsed = reader.ReadUInt16();
						char kindType = (char)reader.ReadByte();
						idType = (char)reader.ReadByte();

						// Only kinds R, r, U and u are used. Compressor and unit accessories land
						// in the same dictionaries, so the two differ only in the key an entity
						// uses to look them up.
						switch (kindType)
						{
							case 'R':
							case 'r':
							case 'U':
							case 'u':
								if (data.TechHeaders.ContainsKey(channel))
								{
									if (data.TechHeaders[channel] is TechHeader techAccHeader)
									{
										// The id-type byte goes into the slot compTech items use
										// for the tech kind, and the record kind into the slot
										// that holds C or U there; the value is 0 and the
										// refrigerant is kept.
										TechItem techItem = new TechItem(unit, "", idType, kindType, 0, refrigUsed, techAccHeader, total);

										if (idType == 'i' || idType == 'I')
										{
											switch (techItem.Header.IdType)
											{
												case 'C':
													if (!accIncSearchC.ContainsKey(techItem.Index))
													{
														accIncSearchC[techItem.Index] = new List<TechItem>();
													}
													accIncSearchC[techItem.Index].Add(techItem);
													break;

												case 'M':
													if (!accIncSearchM.ContainsKey(techItem.Index))
													{
														accIncSearchM[techItem.Index] = new List<TechItem>();
													}
													accIncSearchM[techItem.Index].Add(techItem);
													break;

												case 'R':
													if (!accIncSearchR.ContainsKey(techItem.Index))
													{
														accIncSearchR[techItem.Index] = new List<TechItem>();
													}
													accIncSearchR[techItem.Index].Add(techItem);
													break;

												default: continue;
											}
										}
										else
										{
											switch (techItem.Header.IdType)
											{
												case 'C':
													if (!accOptSearchC.ContainsKey(techItem.Index))
													{
														accOptSearchC[techItem.Index] = new List<TechItem>();
													}
													accOptSearchC[techItem.Index].Add(techItem);
													break;

												case 'M':
													if (!accOptSearchM.ContainsKey(techItem.Index))
													{
														accOptSearchM[techItem.Index] = new List<TechItem>();
													}
													accOptSearchM[techItem.Index].Add(techItem);
													break;

												case 'R':
													if (!accOptSearchR.ContainsKey(techItem.Index))
													{
														accOptSearchR[techItem.Index] = new List<TechItem>();
													}
													accOptSearchR[techItem.Index].Add(techItem);
													break;

												default: continue;
											}
										}
									}
								}
								break;
						}
					}

					reader.Close();
				}
			}
			catch (IOException iox)
			{
				return false;
			}

			// Assign compressor values
			foreach (Compressor compressor in data.Compressors.Values)
			{
				// Compressor keys: C lists by nonUniqueId, M lists by elecInd, R lists by mechInd,
				// for electrical, mechanical and accessory data alike. The lists share TechItem
				// objects, so one item can belong to several compressors.
				if (compElecSearchC.ContainsKey(compressor.nonUniqueId))
				{
					compressor.ElectricalData.AddRange(compElecSearchC[compressor.nonUniqueId]);
				}
				if (compElecSearchM.ContainsKey(compressor.elecInd))
				{
					compressor.ElectricalData.AddRange(compElecSearchM[compressor.elecInd]);
				}
				if (compElecSearchR.ContainsKey(compressor.mechInd))
				{
					compressor.ElectricalData.AddRange(compElecSearchR[compressor.mechInd]);
				}
				if (compMechSearchC.ContainsKey(compressor.nonUniqueId))
				{
					compressor.MechanicalData.AddRange(compMechSearchC[compressor.nonUniqueId]);
				}
				if (compMechSearchM.ContainsKey(compressor.elecInd))
				{
					compressor.MechanicalData.AddRange(compMechSearchM[compressor.elecInd]);
				}
				if (compMechSearchR.ContainsKey(compressor.mechInd))
				{
					compressor.MechanicalData.AddRange(compMechSearchR[compressor.mechInd]);
				}
				if (accOptSearchC.ContainsKey(compressor.nonUniqueId))
				{
					compressor.AccessoriesOptional.AddRange(accOptSearchC[compressor.nonUniqueId]);
				}
				if (accOptSearchM.ContainsKey(compressor.elecInd))
				{
					compressor.AccessoriesOptional.AddRange(accOptSearchM[compressor.elecInd]);
				}
				if (accOptSearchR.ContainsKey(compressor.mechInd))
				{
					compressor.AccessoriesOptional.AddRange(accOptSearchR[compressor.mechInd]);
				}
				if (accIncSearchC.ContainsKey(compressor.nonUniqueId))
				{
					compressor.AccessoriesIncluded.AddRange(accIncSearchC[compressor.nonUniqueId]);
				}
				if (accIncSearchM.ContainsKey(compressor.elecInd))
				{
					compressor.AccessoriesIncluded.AddRange(accIncSearchM[compressor.elecInd]);
				}
				if (accIncSearchR.ContainsKey(compressor.mechInd))
				{
					compressor.AccessoriesIncluded.AddRange(accIncSearchR[compressor.mechInd]);
				}
			}

			// Units are handled after compressors so that HLR units copy their compressor's lists
			// once those are filled.
			foreach (CondensingUnit condUnit in data.CondensingUnits.Values)
			{
				if (condUnit.isHlr)
				{
					condUnit.ElectricalData.AddRange(condUnit.comp.ElectricalData);
					condUnit.MechanicalData.AddRange(condUnit.comp.MechanicalData);
					condUnit.AccessoriesOptional.AddRange(condUnit.comp.AccessoriesOptional);
					condUnit.AccessoriesIncluded.AddRange(condUnit.comp.AccessoriesIncluded);
				}
				else
				{
					// For other units, accessory C lists use index and accessory M and R lists use
					// mechInd; electrical and mechanical C and M lists use index, and their R
					// lists use mechInd.
					if (accOptSearchC.ContainsKey(condUnit.index))
					{
						condUnit.AccessoriesOptional.AddRange(accOptSearchC[condUnit.index]);
					}
					if (accOptSearchM.ContainsKey(condUnit.mechInd))
					{
						condUnit.AccessoriesOptional.AddRange(accOptSearchM[condUnit.mechInd]);
					}
					if (accOptSearchR.ContainsKey(condUnit.mechInd))
					{
						condUnit.AccessoriesOptional.AddRange(accOptSearchR[condUnit.mechInd]);
					}
					if (accIncSearchC.ContainsKey(condUnit.index))
					{
						condUnit.AccessoriesIncluded.AddRange(accIncSearchC[condUnit.index]);
					}
					if (accIncSearchM.ContainsKey(condUnit.mechInd))
					{
						condUnit.AccessoriesIncluded.AddRange(accIncSearchM[condUnit.mechInd]);
					}
					if (accIncSearchR.ContainsKey(condUnit.mechInd))
					{
						condUnit.AccessoriesIncluded.AddRange(accIncSearchR[condUnit.mechInd]);
					}
					if (condUnitElecSearchC.ContainsKey(condUnit.index))
					{
						condUnit.ElectricalData.AddRange(condUnitElecSearchC[condUnit.index]);
					}
					if (condUnitElecSearchM.ContainsKey(condUnit.index))
					{
						condUnit.ElectricalData.AddRange(condUnitElecSearchM[condUnit.index]);
					}
					if (condUnitElecSearchR.ContainsKey(condUnit.mechInd))
					{
						condUnit.ElectricalData.AddRange(condUnitElecSearchR[condUnit.mechInd]);
					}
					if (condUnitMechSearchC.ContainsKey(condUnit.index))
					{
						condUnit.MechanicalData.AddRange(condUnitMechSearchC[condUnit.index]);
					}
					if (condUnitMechSearchM.ContainsKey(condUnit.index))
					{
						condUnit.MechanicalData.AddRange(condUnitMechSearchM[condUnit.index]);
					}
					if (condUnitMechSearchR.ContainsKey(condUnit.mechInd))
					{
						condUnit.MechanicalData.AddRange(condUnitMechSearchR[condUnit.mechInd]);
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Reads dayNight.dat, which has no header record. Each 174-byte record (26-byte
		/// length-prefixed name + Int32 tag + 12 Singles + 12 Int32 day values + 12 Int32 night
		/// values = 26 + 4 + 48 + 48 + 48) becomes a DayNightRecord appended in file order. Any
		/// exception ends reading with false, and records already added stay in the container.
		/// </summary>
		private bool ReadDayNightData(IDataContainer data)
		{
			BinaryReader reader = null;
			int recordLen = 174;
			string filepath = this._filepath + "dayNight.dat";

			try
			{
				byte[] dataBytes = File.ReadAllBytes(filepath);
				using (MemoryStream dataStream = new MemoryStream(dataBytes))
				{
					reader = new BinaryReader(dataStream);
					var StreamLength = dataBytes.Length;
					var BytesUsed = 0;

					while (BytesUsed + recordLen <= StreamLength)
					{
						var Name = ReadDelphiString(reader, 25);
						var Tag = reader.ReadInt32();
						var Temperatures = new List<double>();
						for (int i = 0; i < 12; i++)
						{
							Temperatures.Add(reader.ReadSingle());
						}
						var Days = new List<int>();
						for (int i = 0; i < 12; i++)
						{
							Days.Add(reader.ReadInt32());
						}
						var Nights = new List<int>();
						for (int i = 0; i < 12; i++)
						{
							Nights.Add(reader.ReadInt32());
						}

						DayNightRecord record = new DayNightRecord()
						{
							Name = Name,
							Tag = Tag,
							Temperatures = Temperatures.ToArray(),
							Days = Days.ToArray(),
							Nights = Nights.ToArray()
						};
						data.DayNightRecords.Add(record);
						BytesUsed += recordLen;
					}

					reader.Close();
				}
			}
			catch (Exception ex)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads a length byte and then always `length` bytes, decoding only the first StrLength of
		/// them as UTF-7, so the reader advances length + 1 bytes. A length byte greater than
		/// `length` makes GetString throw ArgumentOutOfRangeException.
		/// </summary>
		private static string ReadDelphiString(BinaryReader Reader, int length)
		{
			byte StrLength = Reader.ReadByte();
			return System.Text.Encoding.UTF7.GetString(Reader.ReadBytes(length), 0, StrLength);
		}

		/// <summary>
		/// Reads exactly `number` bytes, maps each byte to the char with the same code (0–255),
		/// then trims NUL characters from both ends while keeping spaces. Example: ABC followed by
		/// 32 NUL bytes in a 35-byte field returns ABC. Because it always consumes the whole field,
		/// record alignment does not depend on the text.
		/// </summary>
		private static string ReadVbString(BinaryReader stream, int number)
		{
			string str = "";
			char ch = 'c';
			byte cht;
			for (int i = 0; i < number; i++)
			{
				cht = stream.ReadByte();
				ch = Convert.ToChar(cht);
				str += ch;
			}
			str = str.Trim(new char[] { '\0' });
			return str;
		}

		/// <summary>
		/// This and the next lookups scan a collection's values linearly and compare each object's
		/// own index, not the dictionary key; each returns the first match or null.
		/// </summary>
		private static Family GetFamily(int index, IDataContainer data)
		{
			foreach (Family family in data.Families.Values)
			{
				if (family.index == index)
				{
					return family;
				}
			}

			return null;
		}

		private static PowerSupply GetSupply(int index, IDataContainer data)
		{
			foreach (PowerSupply supply in data.PowerSupplies.Values)
			{
				if (supply.index == index)
				{
					return supply;
				}
			}

			return null;
		}

		private static Refrigerant GetRefrigerant(int index, IDataContainer data)
		{
			foreach (Refrigerant refrigerant in data.Refrigerants.Values)
			{
				if (refrigerant.index == index)
				{
					return refrigerant;
				}
			}

			return null;
		}

		private static EnvelopeType GetEnvelopeHeader(int index, IDataContainer data)
		{
			foreach (EnvelopeType envelopeType in data.EnvelopeTypes.Values)
			{
				if (envelopeType.index == index)
				{
					return envelopeType;
				}
			}

			return null;
		}

		private static MotorCode GetMotorCode(int index, IDataContainer data)
		{
			foreach (MotorCode motorCode in data.MotorCodes.Values)
			{
				if (motorCode.index == index)
				{
					return motorCode;
				}
			}

			return null;
		}

		/// <summary>
		/// Index, kind and sub-kind must all match, with ordinal string equality; the earliest
		/// drawing in the list wins.
		/// </summary>
		private static DrawingData GetDrawing(int index, string kind, string subKind, IDataContainer data)
		{
			foreach (DrawingData drawing in data.Drawings)
			{
				if (drawing.Index == index && drawing.Kind == kind && drawing.SubKind == subKind)
				{
					return drawing;
				}
			}

			return null;
		}

		/// <summary>
		/// Looks for SelectOEM.key under the same prefix. KeyFileExists is set as soon as the file
		/// exists, even if decoding later fails; a failure only sets IsInvalidKey.
		/// </summary>
		private void ReadKeyFile(IDataContainer data)
		{
			string fileName = this._filepath + "SelectOEM.key";

			if (File.Exists(fileName))
			{
				data.VersionInfo.KeyFileExists = true;
				try
				{
					// The file is read as ISO-8859-1 text and decrypted; the plaintext is split
					// into lines on CR after every LF is removed, and empty lines are dropped.
					string fileText = File.ReadAllText(fileName, Encoding.GetEncoding("ISO-8859-1"));
					string fileDecoded = Encryption.AesDecryptStringFromBytes(fileText, AES_KEY);
					string[] splitFile = fileDecoded.Replace("\n", string.Empty).Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
					if (splitFile.Length > 1)
					{
						int fileDate;
						int.TryParse(splitFile[0], out fileDate);

						int fileVersion;
						int.TryParse(splitFile[1], out fileVersion);

						data.VersionInfo.KeyExpiryDate = DateTime.FromOADate(fileDate);
						data.VersionInfo.KeyVersion = fileVersion;
					}
				}
				catch (Exception ex)
				{
					data.VersionInfo.IsInvalidKey = true;
				}
			}
		}
	}
}
