/*
 * Holds a protobuf-serialised list of strategy items, imports items from CSV, and indexes them for
 * lookup. Load deserialises the list and then rebuilds four derived collections: Sfen items keyed
 * by their Board256 bit array, and Sub items in plain lists, each split by whether Side is
 * GeneralColor. A Sub item answers IsMatch against a Position by checking only the pieces it
 * recorded. StrategyGroup classifies a player's opening either from move-history timings or from
 * the highest-priority matched item, and falls back to 未設定 when nothing qualifies.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Classify
{
	[ProtoContract]
	class StrategyData : IExtensible
	{
		/// <summary>
		/// Only this list is serialised; the tables below are derived from it by UpdateData and
		/// stay empty until it runs.
		/// </summary>
		[ProtoMember(1)]
		internal List<StrategyItem> StrategyItems { get; } = new List<StrategyItem>();

		/// <summary>
		/// Sfen items whose Side is GeneralColor, keyed by board bit array; the list beside it
		/// holds Sub items with that side.
		/// </summary>
		Dictionary<Board256BitArray, StrategyItem> generalTable = new Dictionary<Board256BitArray, StrategyItem>();
		List<StrategyItem> generalSubTable = new List<StrategyItem>();

		/// <summary>
		/// The same split for items whose Side is anything other than GeneralColor.
		/// </summary>
		Dictionary<Board256BitArray, StrategyItem> allTable = new Dictionary<Board256BitArray, StrategyItem>();
		List<StrategyItem> subTable = new List<StrategyItem>();

		private IExtension __pbn__extensionData;

		/// <summary>
		/// Side value for an item that applies to either player; LoadCSV uses it for blank,
		/// "General" or "G" side text and for lines with no side column.
		/// </summary>
		public const int GeneralColor  = -1;


		public List<StrategyItem> GeneralSubTable { get { return this.generalSubTable; } }
		public List<StrategyItem> SubTable { get { return this.subTable; } }


		/// <summary>
		/// UpdateData runs after deserialising, so No, Number, piece tables and all lookups are
		/// rebuilt; FileMode.Open throws if the file does not exist.
		/// </summary>
		public static StrategyData Load(string filename)
		{
			// ファイルを開く
			StrategyData data;
			using (Stream input = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				// ファイルをdeserialize
				data = Serializer.Deserialize<StrategyData>(input);
			}

			data.UpdateData();
			return data;
		}

		/// <summary>
		/// Only protobuf members are written (StrategyItems and their eight fields); No, Number and
		/// the lookup tables are not stored. FileMode.Create overwrites an existing file.
		/// </summary>
		public void Save(string filename)
		{
			using (Stream output = new FileStream(filename, FileMode.Create))
			{
				Serializer.Serialize(output, this);
			}
		}

		/// <summary>
		/// Appends to StrategyItems without clearing it and without touching the lookup tables,
		/// which only UpdateData (called from Load) fills. Lines starting with "#" and lines with
		/// fewer than four comma-separated fields are skipped.
		/// </summary>
		public void LoadCSV(string filename)
		{
			using (StreamReader sr = new StreamReader(filename))
			{
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					if (!line.StartsWith("#"))
					{
						StrategyItem item = new StrategyItem();
						string[] strs = line.Split(',');
						if (strs.Length >= 4)
						{
							item.Name = strs[0];
							item.Group = strs[1];
							item.MatchGroup = (int)StrategyGroupType.未設定;
							item.Side = GeneralColor;
							item.FunctionNo = FunctionNo.None;

							// Column positions for the short layout: name, group, priority,
							// position, then an optional function number.
							int index_priority = 2;
							int index_usi = 3;
							int index_functionno = 4;
							// Six or more fields switch to the long layout: name, group, match
							// group, priority, side, position, optional function number; e.g.
							// "a,b,中飛車,25,先手,sfen …" gives MatchGroup from Parse, Priority 25 and
							// Side BLACK, and with exactly six fields there is no function column.
							if (strs.Length >= 6)
							{
								item.MatchGroup = (int)StrategyGroup.Parse(strs[2]).Type;
								index_priority = 3;
								index_usi = 5;
								index_functionno = 6;

								string str = strs[4];
								if (str== "先手" || str == "Black" || str =="▲")
								{
									item.Side = Side.BLACK;
								}
								else if (str == "後手" || str == "White" || str == "△")
								{
									item.Side = Side.WHITE;
								}
								else if (str == "General" || str == "G" || strs[4] == string.Empty)
								{
									item.Side = GeneralColor;
								}
								else
								{
									// Any side text not recognised becomes BOTH, which below means
									// the pattern is stored twice, once for each player.
									item.Side = Side.BOTH;
								}
							}
							
							int num;
							// Unparsable priority text leaves the default 0.
							if (int.TryParse(strs[index_priority], out num))
							{
								item.Priority = num;
							}

							FunctionNo functionNo;
							// The function column is optional in both layouts; a missing or
							// unknown value keeps FunctionNo.None, and Enum.TryParse also accepts
							// numeric text.
							if (index_functionno < strs.Length && Enum.TryParse<FunctionNo>(strs[index_functionno], out functionNo))
							{
								item.FunctionNo = functionNo;
							}

							string sfen = strs[index_usi];
							// Text prefixed with "sfen " is a whole position, stored without the
							// prefix and later looked up by exact board; anything else becomes a
							// Sub pattern matched piece by piece.
							if (sfen.StartsWith("sfen "))
							{
								sfen = sfen.Substring(5);
								item.Type = StrategyDataType.Sfen;
							}
							else
							{
								item.Type = StrategyDataType.Sub;
							}
							Position pos = new Position();
							// The position is parsed for every line, but only the BOTH branch
							// below uses it, to build the reversed copy.
							UsiNotation.LoadPosition(pos, sfen);
							
							item.Usi = sfen;
							// A BOTH pattern is stored as a black entry plus a white entry built
							// from the reversed position, so one CSV line yields two items; full
							// positions are not split this way and keep side BOTH.
							if (item.Side == Side.BOTH && item.Type != StrategyDataType.Sfen)
							{
								item.Side = Side.BLACK;
								StrategyItems.Add(item);

								StrategyItem item_reverse = new StrategyItem(item);
								pos.Reverse();
								item_reverse.Side = Side.WHITE;
								// The reversed item's text is regenerated from the reversed
								// Position, keeping the same move number.
								item_reverse.Usi = UsiNotation.PositionToString(pos, pos.Number);
								StrategyItems.Add(item_reverse);
							}
							else
							{
								StrategyItems.Add(item);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Exact board lookup among Sfen items whose side is not GeneralColor; returns null when
		/// the board is absent or UpdateData has not run.
		/// </summary>
		public StrategyItem GetAllData(Board256BitArray array)
		{
			StrategyItem value;
			if (this.allTable.TryGetValue(array, out value))
			{
				return value;
			}
			return null;
		}


		/// <summary>
		/// The same lookup over Sfen items whose side is GeneralColor.
		/// </summary>
		public StrategyItem GetGenealData(Board256BitArray array)
		{
			StrategyItem value;
			if (this.generalTable.TryGetValue(array, out value))
			{
				return value;
			}
			return null;
		}

		/// <summary>
		/// One Position is reused and reloaded from each item's Usi, and No becomes the item's
		/// index in StrategyItems. Items still of the default Usi type enter no table, and
		/// Dictionary.Add throws if two Sfen items bound for the same table have identical boards.
		/// </summary>
		private void UpdateData()
		{
			this.allTable.Clear();
			this.subTable.Clear();
			this.generalTable.Clear();
			this.generalSubTable.Clear();
			Position pos = new Position();
			int i = 0;
			foreach(StrategyItem item in this.StrategyItems)
			{
				UsiNotation.LoadPosition(pos, item.Usi);
				item.No = i;
				++i;
				if (item.Type == StrategyDataType.Sfen)
				{
					Board256 board256 = new Board256();
					board256.Set(pos);
					// Sfen items take Number straight from the position, whereas SetPiecePos maps
					// 0 to int.MaxValue for Sub items.
					item.Number = pos.Number;
					if (item.Side == GeneralColor)
					{
						this.generalTable.Add(board256.BitArray, item);
					}
					else
					{
						this.allTable.Add(board256.BitArray, item);
					}
				}
				else if (item.Type == StrategyDataType.Sub)
				{
					item.SetPiecePos(pos);
					if (item.Side == GeneralColor)
					{
						this.generalSubTable.Add(item);
					}
					else
					{
						this.subTable.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// protobuf-net keeps fields it does not recognise in __pbn__extensionData, so Save writes
		/// them back out.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		}
	}

	
	/// <summary>
	/// Fields 1 to 8 are serialised with IsRequired, so each is written even when it holds its
	/// default value.
	/// </summary>
	[ProtoContract]
	class StrategyItem : IExtensible
	{
		[ProtoMember(1, IsRequired = true)]
		internal string Name { get; set; }

		[ProtoMember(2, IsRequired = true)]
		internal string Group { get; set; }
		
		[ProtoMember(3, IsRequired = true)]
		internal int MatchGroup { get; set; }

		[ProtoMember(4, IsRequired = true)]
		internal int Priority { get; set; }

		[ProtoMember(5, Name = "side", IsRequired = true)]
		internal int Side { get; set; }


		[ProtoMember(6, IsRequired = true)]
		internal StrategyDataType Type { get; set; } = StrategyDataType.Usi;


		[ProtoMember(7, Name = "usi", IsRequired = true)]
		internal string Usi { get; set; }

		[ProtoMember(8, IsRequired = true)]
		internal FunctionNo FunctionNo { get; set; }


		/// <summary>
		/// Not serialised, so it is null until SetPiecePos runs, and IsMatch returns false while it
		/// is null.
		/// </summary>
		List<PiecePos> piecePosTable;

		private IExtension __pbn__extensionData;


		public StrategyItem()
		{

		}

		/// <summary>
		/// Copies every serialised field plus Number; the piece table gets a new list holding the
		/// same entries, and No is left at 0.
		/// </summary>
		public StrategyItem(StrategyItem item)
		{
			this.Name = item.Name;
			this.Group = item.Group;
			this.MatchGroup = item.MatchGroup;
			this.Priority = item.Priority;
			this.Side = item.Side;
			this.Usi = item.Usi;
			this.Type = item.Type;
			this.Number = item.Number;
			this.FunctionNo = item.FunctionNo;
			if (item.piecePosTable != null)
			{
				this.piecePosTable = new List<PiecePos>();
				foreach (var piecePos in item.piecePosTable)
				{
					this.piecePosTable.Add(piecePos);
				}
			}
		}

		public int No { get; set; }
		public int Number { get; set; }

		/// <summary>
		/// Records each occupied square among squares 0 to 80, then every hand piece with a nonzero
		/// count, black from BPawn up to value 6 and white from WPawn up to 22, counted by piece
		/// type. A position number of 0 is stored as int.MaxValue.
		/// </summary>
		public void SetPiecePos(Position pos)
		{
			this.piecePosTable = new List<PiecePos>();
			for (Square sq = (Square)0; (int)sq < 81; ++sq)
			{
				if ((int)pos.Board[(int)sq] != 0)
				{
					this.piecePosTable.Add(new PiecePos(sq, pos.Board[(int)sq]));
				}
			}
			for (Piece pc = Piece.BPawn; (int)pc < 7; ++pc)
			{
				if (pos.BlackHand[(int)pc.TypeOf()] != 0)
				{
					this.piecePosTable.Add(new PiecePos(pc, pos.BlackHand[(int)pc.TypeOf()]));
				}
			}
			for (Piece pc = Piece.WPawn; (int)pc < 23; ++pc)
			{
				if (pos.WhiteHand[(int)pc.TypeOf()] != 0)
				{
					this.piecePosTable.Add(new PiecePos(pc, pos.WhiteHand[(int)pc.TypeOf()]));
				}
			}
			this.Number = pos.Number;
			if (this.Number == 0)
			{
				this.Number = int.MaxValue;
			}
		}

		/// <summary>
		/// Succeeds only when every recorded entry holds: a board entry needs exactly that piece on
		/// its square, a hand entry needs at least that count, and unrecorded squares are ignored.
		/// E.g. a pattern holding one black pawn in hand matches a position holding three.
		/// </summary>
		public bool IsMatch(Position pos)
		{
			if (this.piecePosTable == null)
			{
				return false;
			}
			bool bMatch = true;
			foreach (PiecePos piecePos in this.piecePosTable)
			{
				if (piecePos.IsHand)
				{
					if (PieceExtensions.ColorOf(piecePos.Piece) == Color.Black)
					{
						if (pos.BlackHand[(int)piecePos.Piece.TypeOf()] < piecePos.Number)
						{
							bMatch = false;
							break;
						}
					}
					else if (pos.WhiteHand[(int)piecePos.Piece.TypeOf()] < piecePos.Number)
					{
						bMatch = false;
						break;
					}
				}
				else if (pos.Board[(int)piecePos.Sq] != piecePos.Piece)
				{
					bMatch = false;
					break;
				}
			}
			return bMatch;
		}

		public override bool Equals(object obj)
		{
			return this.Equals((StrategyItem)obj);
		}

		/// <summary>
		/// Hashing Usi alone stays consistent with Equals, because equal items always share Usi.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Usi.GetHashCode();
		}

		/// <summary>
		/// FunctionNo, Type, No and Number take no part in equality.
		/// </summary>
		public bool Equals(StrategyItem item)
		{
			return
				this.Name == item.Name &&
				this.Group == item.Group &&
				this.Priority == item.Priority &&
				this.Side == item.Side &&
				this.Usi == item.Usi &&
				this.MatchGroup == item.MatchGroup &&
				this.Group == item.Group;
		}

		public override string ToString()
		{
			return $"N={Name}: G={Group}: Pri={Priority}: Side={Side}: Match={MatchGroup}: Func={FunctionNo.ToString()}: Type={Type.ToString()}: Sfen={Usi}";
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		}

	}

	/// <summary>
	/// An opening category with a priority, the history value it was detected at (Number), and
	/// display names.
	/// </summary>
	struct StrategyGroup
	{
		public const int DefaultPriority = 20;
		public const int FuribisyaLimitMove = 30;	// この手数より小さかったら振り飛車
		public const int IbisyaLimitMove = 40;	// この手数より小さかったら居飛車
		/// <summary>
		/// Below this value a rookNaka result is accepted even when the opponent's rook reached the
		/// same spot first.
		/// </summary>
		public const int Furinaosi = 15;
		/// <summary>
		/// Also the largest gap allowed when a rookSiken result moves on to rookSanken or
		/// rookMukai.
		/// </summary>
		public const int Ainaka = 15;	// 相中飛車の判定

		int priority;
		StrategyGroupType type;
		string name;
		string itemName;


		/// <summary>
		/// 未設定 gets priority -1 and any other type DefaultPriority (20); the names start empty, so
		/// Name falls back to ToStr.
		/// </summary>
		public StrategyGroup(StrategyGroupType type)
		{

			this.type = type;
			if (type == StrategyGroupType.未設定)
			{
				this.priority = -1;
			}
			else
			{
				this.priority = DefaultPriority;
			}
			this.Number = 0;
			this.name = string.Empty;
			this.itemName = string.Empty;
		}

		public StrategyGroupType Type { get { return this.type; } set { this.type = value; } }
		public int Priority { get { return this.priority; } set { this.priority = value; } }
		public int Number { get; set; }
		/// <summary>
		/// ItemName falls back to Name, which in turn falls back to ToStr, so an unnamed group
		/// shows its type text.
		/// </summary>
		public string Name { get { return (string.IsNullOrEmpty(this.name)) ? ToStr() : this.name; } set { this.name = value; } }
		public string ItemName { get { return (!string.IsNullOrEmpty(this.itemName)) ? this.itemName : this.Name; } set { this.itemName = value; } }

		/// <summary>
		/// Allows a StrategyGroupType to be assigned directly, as the detection code does; each
		/// such assignment builds a fresh group, which resets priority and Number.
		/// </summary>
		public static implicit operator StrategyGroup(StrategyGroupType value)
		{
			return new StrategyGroup(value);
		}

		/// <summary>
		/// Accepts enum names, or numeric text via Enum.TryParse, plus the one alias string that
		/// ToStr emits for かまいたち戦法, so that alias round-trips; anything else gives 未設定.
		/// </summary>
		public static StrategyGroup Parse(string str)
		{
			StrategyGroupType type;
			if (Enum.TryParse<StrategyGroupType>(str, out type))
			{
				return new StrategyGroup(type);
			}
			if (str == "４四歩パックマン")
			{
				return new StrategyGroup(StrategyGroupType.かまいたち戦法);
			}
			return new StrategyGroup(StrategyGroupType.未設定);
		}

		/// <summary>
		/// Check振り飛車 runs first, then Check居飛車, then Checkその他; the first result other than 未設定
		/// wins.
		/// </summary>
		public static StrategyGroup CheckBlackGroupType(MovePiecePositionHistory history)
		{
			StrategyGroup group = Check振り飛車(Color.Black, history);
			if (group.Type == StrategyGroupType.未設定)
			{
				group = Check居飛車(Color.Black, history);
			}
			if (group.Type == StrategyGroupType.未設定)
			{
				group = Checkその他(Color.Black, history);
			}
			return group;
		}

		public static StrategyGroup CheckWhiteGroupType(MovePiecePositionHistory history)
		{
			StrategyGroup group = Check振り飛車(Color.White, history);
			if (group.Type == StrategyGroupType.未設定)
			{
				group = Check居飛車(Color.White, history);
			}
			if (group.Type == StrategyGroupType.未設定)
			{
				group = Checkその他(Color.White, history);
			}
			return group;
		}

		/// <summary>
		/// Picks the highest Priority, and because of &lt;= a later item wins ties: priorities 10,
		/// 30, 30 select the second 30. An empty sequence, or a winner whose Group does not parse,
		/// yields 未設定 with priority -1.
		/// </summary>
		public static StrategyGroup CheckGroupType(IEnumerable<KeyValuePair<string, SStrategyItem>> data)
		{
			SStrategyItem item = null;
			foreach(var pair in data)
			{
				if (item == null)
				{
					item = pair.Value;
				}
				else if (item.Priority <= pair.Value.Priority)
				{
					item = pair.Value;
				}
			}
			StrategyGroup group = new StrategyGroup(StrategyGroupType.未設定);
			if (item != null)
			{
				group = Parse(item.Group);
				if (group.Type != StrategyGroupType.未設定)
				{
					group.Priority = item.Priority;
					group.Name = item.Name;
				}
			}
			return group;
		}

		/// <summary>
		/// Same selection but skips TagOnly groups, and &gt;= also hands ties to the later pair;
		/// Name comes from the group and ItemName from the item.
		/// </summary>
		public static StrategyGroup CheckGroupType(IEnumerable<KeyValuePair<string, OpeningPair>> datalist)
		{
			OpeningPair openingPair = null;
			foreach (var pair in datalist)
			{
				if (pair.Value.Group.TagType != OpeningTagType.TagOnly)
				{
					if (openingPair == null)
					{
						openingPair = pair.Value;
					}
					else if (pair.Value.Item.Priority >= openingPair.Item.Priority)
					{
						openingPair = pair.Value;
					}
				}
			}
			StrategyGroup group = new StrategyGroup(StrategyGroupType.未設定);
			if (openingPair != null)
			{
				group = Parse(openingPair.Group.Key);
				if (group.Type != StrategyGroupType.未設定)
				{
					group.Priority = openingPair.Item.Priority;
					group.Name = openingPair.Group.Name;
					group.ItemName = openingPair.Item.Name;
				}
			}
			return group;
		}

		public string ToStr()
		{
			if (this.type == StrategyGroupType.かまいたち戦法)
			{
				return "４四歩パックマン";
			}
			// Bits outside SmallGroupMask are masked off before conversion to text.
			return (this.type & StrategyGroupType.SmallGroupMask).ToString();
		}

		public bool HasFlag(StrategyGroupType type)
		{
			// Enum.HasFlag is true when all bits of type are set, so a zero-valued type is true
			// for any group.
			return this.type.HasFlag(type);
		}

		public bool HasMiddleGroup(StrategyGroupType type)
		{
			return (this.type & StrategyGroupType.MiddleGroupMask) == type;
		}

		/// <summary>
		/// Names and Number are ignored.
		/// </summary>
		public bool Equals(StrategyGroup group)
		{
			return this.Type == group.Type && this.Priority == group.Priority;
		}

		/// <summary>
		/// The history values are compared as move counts, smaller meaning earlier, against the
		/// limit constants. White reads squares mirrored through the board centre (80 minus the
		/// black index) and uses 8 minus the king's file, so both sides are measured from their own
		/// viewpoint.
		/// </summary>
		private static StrategyGroup Check振り飛車(Color side, MovePiecePositionHistory history)
		{
			StrategyGroup retval = new StrategyGroup(StrategyGroupType.未設定);
			int rookNaka;
			int rookAite;
			int rookSiken;
			int rookSanken;
			int rookMukai;
			int rookMigisiken;
			int bishopMigi;
			int pawn6six;
			int kingFile;   // 自分からみた玉の筋
			int rookTate51;
			int rookAite4six;
			int pawn25;
			int silver;
			int captureBishop;
			int pawnAite;
			int aiteSilver;
			if (side == Color.Black)
			{
				rookNaka = history.BlackRookNaka;
				rookAite = history.WhiteRookNaka;
				rookSiken = history.BlackRookSiken;
				rookSanken = history.BlackRookSanken;
				rookMukai = history.BlackRookMukai;
				rookMigisiken = history.BlackRookMigisiken;
				bishopMigi = history.GetData((Square)74, Piece.BBishop);
				pawn6six = history.GetData((Square)52, Piece.BPawn);
				kingFile = history.BlackKingPos40.FileOf();
				rookAite4six = history.GetData((Square)11, Piece.WRook);
				pawn25 = history.GetData((Square)46, Piece.WPawn);
				silver = history.GetData((Square)69, Piece.BSilver);
				captureBishop = history.BlackCaptureBishop;
				rookTate51 = history.BlackRookTate;
				pawnAite = history.GetData((Square)42, Piece.WPawn);
				aiteSilver = history.GetData((Square)30, Piece.WSilver);
			}
			else
			{
				rookNaka = history.WhiteRookNaka;
				rookAite = history.BlackRookNaka;
				rookSiken = history.WhiteRookSiken;
				rookSanken = history.WhiteRookSanken;
				rookMukai = history.WhiteRookMukai;
				rookMigisiken = history.WhiteRookMigisiken;
				bishopMigi = history.GetData((Square)6, Piece.WBishop);
				pawn6six = history.GetData((Square)28, Piece.WPawn);
				rookAite4six = history.GetData((Square)69, Piece.BRook);
				pawn25 = history.GetData((Square)34, Piece.BPawn);
				silver = history.GetData((Square)11, Piece.WSilver);
				kingFile = 8 - history.WhiteKingPos40.FileOf();
				rookTate51 = history.WhiteRookTate;
				captureBishop = history.WhiteCaptureBishop;
				pawnAite = history.GetData((Square)38, Piece.BPawn);
				aiteSilver = history.GetData((Square)50, Piece.BSilver);
			}

			// Branches are tried in the order rookNaka, rookSiken, rookSanken, rookMukai; once a
			// branch's entry condition holds, later branches are skipped even if its inner test
			// fails, leaving 未設定.
			if (rookNaka < FuribisyaLimitMove &&
				rookNaka < rookSiken && rookNaka < rookSanken && rookNaka < rookMukai && rookNaka < rookTate51 && rookNaka < pawn6six)
			{
				// E.g. rookNaka 7 and rookMigisiken 25 differ by 18 ≥ Ainaka, and rookAite 10 ≥ 7,
				// so the result is 中飛車 with Number 7; with rookNaka 16 and rookAite 10 the test
				// fails because 16 ≥ Furinaosi.
				if ((rookMigisiken - rookNaka >= Ainaka || rookNaka >= rookMigisiken) && (rookAite >= rookNaka || rookNaka < Furinaosi))
				{
					// 相手の飛車より遅くならない(詰みの速度はこちらの方が速い)
					retval = StrategyGroupType.中飛車;
					retval.Number = rookNaka;
				}
			}
			else if (rookSiken < FuribisyaLimitMove && rookSiken < rookSanken && rookSiken < rookMukai && rookSiken < bishopMigi && rookSiken < rookTate51 &&
				kingFile >= 3 && rookSiken < pawn6six && rookSiken < silver)
			{
				// ノーマル四間飛車
				if (rookSanken - rookSiken < Ainaka && rookSanken < FuribisyaLimitMove && rookSanken < rookMukai && rookSanken < rookAite4six && rookSanken < pawnAite && rookSanken < aiteSilver)
				{
					// 三間飛車に
					retval = StrategyGroupType.三間飛車;
					retval.Number = rookSanken;
				}
				else if (rookMukai - rookSiken < Ainaka && rookMukai < FuribisyaLimitMove && rookMukai < pawn25)
				{
					// 向かい飛車に
					retval = StrategyGroupType.向飛車;
					retval.Number = rookMukai;
				}
				else if (rookMigisiken - rookSiken >= Ainaka || rookSiken >= rookMigisiken || kingFile > 4)
				{
					retval = StrategyGroupType.四間飛車;
					retval.Number = rookSiken;
				}
			}
			else if (rookSanken < FuribisyaLimitMove && rookSanken < rookMukai && (rookSanken < bishopMigi || kingFile >= 3) &&
				rookSanken < rookTate51 && (kingFile >= 2) && rookSanken < pawn6six)
			{
				// ノーマル三間飛車
				retval = StrategyGroupType.三間飛車;
				retval.Number = rookSanken;
			}
			else if (rookMukai < FuribisyaLimitMove && (rookMukai < bishopMigi || kingFile >= 3) &&
				rookMukai < rookTate51 && (kingFile >= 1) && rookMukai < pawn6six && rookMukai < pawn25)
			{
				// ノーマル向かい飛車
				if (rookMukai < captureBishop || kingFile >= 5)
				{
					retval = StrategyGroupType.向飛車;
					retval.Number = rookMukai;
				}
			}
			return retval;
		}

		/// <summary>
		/// Returns a bare StrategyGroupType, which the caller's implicit conversion turns into a
		/// group with DefaultPriority and Number 0. Only rook浅, rook穴 and rook右基準 affect the
		/// result: 右四間飛車 when rook浅 is under IbisyaLimitMove and earlier than both others.
		/// </summary>
		private static StrategyGroupType Check居飛車(Color side, MovePiecePositionHistory history)
		{
			StrategyGroupType retval = StrategyGroupType.未設定;
			int rook穴;
			int rook右基準;
			int rook浅;
			if (side == Color.Black)
			{
				int rook左基準 = history.GetData((Square)71, Piece.BRook);
				rook右基準 = history.GetData((Square)69, Piece.BRook);
				rook浅 = history.BlackRookMigisiken;
				int rook6基準 = history.GetData((Square)53, Piece.BRook);
				rook穴 = history.GetData((Square)14, Piece.WRook);
			}
			else
			{
				int rook左基準 = history.GetData((Square)9, Piece.WRook);
				rook右基準 = history.GetData((Square)11, Piece.WRook);
				rook浅 = history.WhiteRookMigisiken;
				int rook6基準 = history.GetData((Square)27, Piece.WRook);
				rook穴 = history.GetData((Square)66, Piece.BRook);
			}
			if (rook浅 < IbisyaLimitMove && rook浅 < rook穴 && rook浅 < rook右基準)
			{
				retval = StrategyGroupType.右四間飛車;
			}
			return retval;
		}

		/// <summary>
		/// Returns 未設定 for every history, so the caller's result stays 未設定 when both earlier checks
		/// fail.
		/// </summary>
		private static StrategyGroupType Checkその他(Color side, MovePiecePositionHistory history)
		{
			StrategyGroupType retval = StrategyGroupType.未設定;
			return retval;
		}

	}



}
