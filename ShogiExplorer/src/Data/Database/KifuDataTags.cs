using System.Collections.Generic;

using ShogiExplorer.Domain;

namespace ShogiExplorer.Data.Database
{
	/// <summary>
	/// 棋譜データに含まれるタグ情報
	/// </summary>
	public class KifuDataTags
	{
		/// <summary>
		/// タグリスト
		/// </summary>
		private Dictionary<string, TagType> tags = new Dictionary<string, TagType>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public KifuDataTags()
		{
		}

		/// <summary>
		/// タグを追加する
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		public void Add(string name, TagType type)
		{
			// For a duplicate name, the last type added replaces the earlier one.
			if (this.tags.ContainsKey(name))
			{
				this.tags[name] = type;
			}
			else
			{
				this.tags.Add(name, type);
			}
		}

		/// <summary>
		/// タグを取り出す
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ITagData> GetTags() 
        {
            // Each tag is returned once, in Dictionary order.
            foreach (var n in this.tags)
            {
                yield return new TagData() { Text = n.Key, TagType = n.Value };
            }
        }
	}
}
