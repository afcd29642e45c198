using System.Collections.Generic;

using ShogiExplorer.Domain;

namespace ShogiExplorer.Data.Database
{
	/// <summary>
	/// 棋譜に含まれるプレーヤー情報
	/// </summary>
	public class PlayerData : IPlayerData
    {
		/// <summary>
		/// 名前
		/// </summary>
		public string Name { get; set; }
	}

	/// <summary>
	/// 棋譜データに含まれるプレーヤー情報
	/// </summary>
	public class KifuDataPlayers
	{
		/// <summary>
		/// Maps each player name to how many times it was added. GetPlayers uses only the names.
		/// </summary>
		private Dictionary<string, int> players;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public KifuDataPlayers()
		{
			this.players = new Dictionary<string, int>();
		}

		/// <summary>
		/// プレーヤー情報を追加する
		/// </summary>
		/// <param name="name"></param>
		public void Add(string name)
		{
			// A null name throws here, as the Dictionary does not accept null keys.
			if (this.players.ContainsKey(name)) 
			{
				this.players[name]++;
			}
			else
			{
				this.players.Add(name, 1);
			}
		}

		/// <summary>
		/// プレーヤー情報を取り出す
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IPlayerData> GetPlayers() 
        {
            // Each distinct name is returned once, in Dictionary order, with no sorting applied.
            foreach (var n in this.players)
            {
                yield return new PlayerData() { Name = n.Key };
            }
        }
	}
}
