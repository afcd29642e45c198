/*
 * Wraps a CastleItem with a Used flag that marks it as taken during one game's search, while every
 * other property reads through to the wrapped item. Equality and hashing delegate to the wrapped
 * item, so two wrappers around equal items compare equal even when only one is Used.
 */
using System;
using System.Collections.Generic;

namespace Classify
{
    class SCastleItem
    {
        private CastleItem data;

        public SCastleItem(CastleItem item)
        {
            data = item;
            Used = false;
        }

        // コピー
        public SCastleItem(SCastleItem item)
        {
            // The copy gets its own CastleItem, built from the source's, and keeps the source's
            // Used state.
            data = new CastleItem(item.data);
            Used = item.Used;
        }

        // 定跡番号
        public int No { get { return data.No; } }

        // 枝使用済みフラグ
        public bool Used { get; set; }

        // 名前
        public string Name { get { return data.Name; } }

        // グループ
        public string Group { get { return data.Group; } }

        // 優先度
        public int Priority { get { return data.Priority; } }

        // 手番
        public Color Side { get { return data.Side; } }

        // SFEN局面
        public string Sfen { get { return data.Sfen; } }

        // 升番号->駒番号テーブル
        public List<PiecePos> PiecePositionTable { get { return data.PiecePositionTable; } }

        // 玉の位置
        public Square KingPos { get { return data.KingPos; } }

        // 手数
        public int Number { get { return data.Number; } }

        // データ
        public CastleItem Data { get { return data; } }



        // 部分一致
        public bool IsMatch(Position pos)
        {
            return data.IsMatch(pos);
        }

        public override bool Equals(object obj)
        {
            return Equals((SCastleItem)obj);
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }

        public bool Equals(SCastleItem item)
        {
            return data.Equals(item.data);
        }

        public override string ToString()
        {
            return data.ToString();
        }
    }
}
