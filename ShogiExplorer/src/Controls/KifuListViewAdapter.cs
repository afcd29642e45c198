/*
 * Feeds a read-only list of IKifuData to a list view through the BaseAdaper contract: Count,
 * GetItem and GetItemId expose positions, and GetControl fills a KifuInfoControl for one position.
 * SetData swaps the list and raises the change notification; GetItems maps selected positions back
 * to records.
 */
using ShogiExplorer.Domain;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    public class KifuListViewAdapter : BaseAdaper
    {
        private IReadOnlyList<IKifuData> kifudataList = null;

        public KifuListViewAdapter()
        {
        }

        public bool EnableMark { get; set; }

        public override int Count
        {
            get
            {
                // No data set yet counts as zero rows.
                return kifudataList?.Count ?? 0;
            }
        }

        public override object GetItem(int position)
        {
            return kifudataList[position];
        }

        public override int GetItemId(int position)
        {
            return position;
        }
        public override bool IsEnabled(int position)
        {
            return true;
        }

        public override Control GetControl(int position, Control convertControl)
        {
            KifuInfoControl kifuInfo;
            // Reuses the offered control only if its exact type is KifuInfoControl; otherwise a
            // new one is built.
            if (convertControl != null && convertControl.GetType() == typeof(KifuInfoControl))
            {
                kifuInfo = (KifuInfoControl)convertControl;
            }
            else
            {
                kifuInfo = new KifuInfoControl();
            }
            var values = kifudataList[position];
            kifuInfo.FileName = values.FileName;
            kifuInfo.Black = values.BlackName;
            kifuInfo.White = values.WhiteName;
            kifuInfo.DateTime = values.Date;
            kifuInfo.Result = values.Result;
            kifuInfo.Tournament = values.Tournament;
            kifuInfo.NumberOfMoves = values.NumberOfMoves;
            kifuInfo.Handicap = values.Handicap;
            kifuInfo.Opening = values.Opening;
            kifuInfo.Winner = values.Winner;
            kifuInfo.No = position;
            // Selection flags are reset because a reused control may still carry them from another
            // row.
            kifuInfo.Selected = false;
            kifuInfo.CursorSelected = false;
            kifuInfo.Mark = values.Mark;
            kifuInfo.EnableMark = EnableMark;

            // When either part is present, the shown opening becomes "Opening Strategy". For
            // example, Opening "Yagura" with no Strategy gives "Yagura " with a trailing space;
            // when both are empty, the plain Opening set above is kept.
            if (!string.IsNullOrEmpty(values.Opening) || !string.IsNullOrEmpty(values.Strategy))
            {
                kifuInfo.Opening = values.Opening + " " + values.Strategy;
            }
            kifuInfo.BlackTags = values.BlackOpening + " " + values.BlackTags;
            kifuInfo.WhiteTags = values.WhiteOpening + " " + values.WhiteTags;

            return kifuInfo;
        }

        public void SetData(IReadOnlyList<IKifuData> datas)
        {
            kifudataList = datas;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Ids are list positions, matching GetItemId, and are returned in the order given.
        /// </summary>
        public IList<IKifuData> GetItems(IEnumerable<int> ids)
        {
            var items = new List<IKifuData>();
            foreach (var id in ids)
            {
                items.Add(kifudataList[id]);
            }
            return items;
        }
    }

}
