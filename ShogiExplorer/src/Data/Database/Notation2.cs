/*
 * Extends a Notation row with display fields and with tags that arrive as three parallel
 * comma-separated strings. MakeTagList parses those strings into TagList once, on first use by any
 * tag property. The strategy, per-player tag and opening properties then filter that list by
 * PlayerId and tag Type. Tags with PlayerId -1 belong to the game as a whole, and tags matching
 * BlackPlayerId or WhitePlayerId belong to that side. The three IList properties cache their
 * result on first read, while the string properties rebuild theirs on every read.
 */
using ShogiExplorer.Domain;
using ShogiLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// データベースから表示用に作られたデータ
    /// </summary>
    public class Notation2 : Notation, IKifuData
    {
        /// <summary>
        /// Caches for the IList properties; null until first read and never cleared, so later
        /// changes to TagList or to the player IDs are not reflected in them.
        /// </summary>
        List<string> strategyList;
        List<string> blackTagList;
        List<string> whiteTagList;

        /// <summary>
        /// No.
        /// </summary>
        public int No { get; set; }

        /// <summary>
        /// 定跡
        /// </summary>
        public string Opening { get; set; }

        /// <summary>
        /// 勝者
        /// </summary>
        public PlayerColor Winner
        {
            get
            {
                // ResultId is cast directly, so the stored number must match a PlayerColor value.
                return (PlayerColor)ResultId;
            }
        }

        /// <summary>
        /// 駒落ち識別
        /// </summary>
        public string Handicap
        {
            get
            {
                // HandicapId is cast to Handicap and rendered with ToKifuString.
                return ((Handicap)HandicapId).ToKifuString();
            }
        }

        /// <summary>
        /// 番号表示
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// 先手名表示
        /// </summary>
        public string BName { get; set; }

        /// <summary>
        /// 後手名表示
        /// </summary>
        public string WName { get; set; }

        /// <summary>
        /// タグのテキスト
        /// </summary>
        public string TagTexts { get; set; }

        /// <summary>
        /// タグのタイプ
        /// </summary>
        public string TagTypes { get; set; }

        /// <summary>
        /// プレイヤーのID
        /// </summary>
        public string PlayerIds { get; set; }

        /// <summary>
        /// タグリスト
        /// </summary>
        public List<TagMap2> TagList { get; set; }

        /// <summary>
        /// 作戦
        /// </summary>
        public string Strategy
        {
            get
            {
                MakeTagList();
                if (TagList == null)
                {
                    return string.Empty;
                }

                // Collects the game-level tags (PlayerId -1) of any Type, each prefixed with '#'
                // and separated by single spaces; tags "A" and "B" give "#A #B".
                string ret = string.Empty;
                foreach (var x in TagList)
                {
                    if (x.PlayerId == -1)
                    {
                        if (!string.IsNullOrEmpty(ret))
                        {
                            ret += " ";
                        }

                        ret += "#" + x.Text;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// 先手タグ
        /// </summary>
        public string BlackTags
        {
            get
            {
                MakeTagList();
                if (TagList == null)
                {
                    return string.Empty;
                }

                string ret = string.Empty;
                foreach (var x in TagList)
                {
                    // This player's Opening-type tags are left out here; BlackOpening reports them
                    // instead.
                    if (x.PlayerId == BlackPlayerId && x.Type != (int)TagType.Opening)
                    {
                        if (!string.IsNullOrEmpty(ret))
                        {
                            ret += " ";
                        }

                        ret += "#" + x.Text;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// 後手タグ
        /// </summary>
        public string WhiteTags
        {
            get
            {
                MakeTagList();
                if (TagList == null)
                {
                    return string.Empty;
                }

                string ret = string.Empty;
                foreach (var x in TagList)
                {
                    // Same rule as BlackTags, matched against WhitePlayerId.
                    if (x.PlayerId == WhitePlayerId && x.Type != (int)TagType.Opening)
                    {
                        if (!string.IsNullOrEmpty(ret))
                        {
                            ret += " ";
                        }

                        ret += "#" + x.Text;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// 戦法リスト
        /// </summary>
        public IList<string> StrategyList
        {
            get
            {
                // Returns the cached list without consulting TagList again.
                if (this.strategyList != null)
                {
                    return this.strategyList;
                }

                MakeTagList();
                strategyList = new List<string>();
                // After MakeTagList, TagList is non-null, so when the tag strings are missing this
                // loop simply runs over an empty list.
                foreach (var tag in TagList)
                {
                    if (tag.PlayerId == -1)
                    {
                        strategyList.Add(tag.Text);
                    }
                }

                return strategyList;
            }
        }

        /// <summary>
        /// 先手定跡
        /// </summary>
        public string BlackOpening
        {
            get
            {
                MakeTagList();
                // Returns the first Opening-type tag of the black player, or empty when there is
                // none; any further ones are ignored.
                foreach (var tag in TagList)
                {
                    if (tag.PlayerId == BlackPlayerId && tag.Type == (int)TagType.Opening)
                    {
                        return tag.Text;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// 先手タグリスト
        /// </summary>
        public IList<string> BlackTagList
        {
            get
            {
                if (blackTagList != null)
                {
                    return blackTagList;
                }

                MakeTagList();
                blackTagList = new List<string>();
                foreach (var tag in TagList)
                {
                    if (tag.PlayerId == BlackPlayerId && tag.Type != (int)TagType.Opening)
                    {
                        blackTagList.Add(tag.Text);
                    }
                }

                return blackTagList;
            }
        }

        /// <summary>
        /// 後手定跡
        /// </summary>
        public string WhiteOpening
        {
            get
            {
                MakeTagList();
                foreach (var tag in TagList)
                {
                    if (tag.PlayerId == WhitePlayerId && tag.Type == (int)TagType.Opening)
                    {
                        return tag.Text;
                    }
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// 後手タグリスト
        /// </summary>
        public IList<string> WhiteTagList
        {
            get
            {
                if (whiteTagList != null)
                {
                    return whiteTagList;
                }

                MakeTagList();
                whiteTagList = new List<string>();
                foreach (var tag in TagList)
                {
                    if (tag.PlayerId == WhitePlayerId && tag.Type != (int)TagType.Opening)
                    {
                        whiteTagList.Add(tag.Text);
                    }
                }

                return whiteTagList;
            }
        }

        /// <summary>
        /// タグリストを作成
        /// </summary>
        void MakeTagList()
        {
            // A TagList that is already set is kept as it is, whether a caller assigned it or an
            // earlier call left it empty.
            if (this.TagList != null)
            {
                return;
            }

            // Assigned before the null check, so a missing string still yields an empty list and
            // parsing is not retried.
            this.TagList = new List<TagMap2>();

            if (this.TagTexts == null || this.TagTypes == null || this.PlayerIds == null)
            {
                return;
            }
            var texts = this.TagTexts.Split(',');
            var types = this.TagTypes.Split(',');
            var ids = this.PlayerIds.Split(',');

            // Parsing stops at the shortest of the three lists, e.g. texts "A,B,C", types "1,2"
            // and ids "-1,5,7" give two tags.
            int num = Math.Min(Math.Min(texts.Length, types.Length), ids.Length);
            for (int i = 0; i < num; i++)
            {
                var tag = new TagMap2();
                // An entry whose type or ID is not an integer throws in int.Parse and is skipped;
                // the tag is added only after both parse, so no partial tag enters the list.
                try
                {
                    tag.Text = texts[i];
                    tag.Type = int.Parse(types[i]);
                    tag.PlayerId = int.Parse(ids[i]);
                    this.TagList.Add(tag);
                }
                catch
                {
                }
            }
        }
    }
}
