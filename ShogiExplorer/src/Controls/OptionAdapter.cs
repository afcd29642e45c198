/*
 * Turns a list of IOption settings into Windows Forms editor controls, one per position.
 * SetOptionList stores the list and signals a change, and Count and GetControl then serve that
 * list. GetControl picks a control by the option's runtime type, reuses the passed control when
 * its type matches exactly, and names it by Key. An OptionGroup recurses through a GroupPanel fed
 * by a nested adapter over the group's Items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// エンジンオプションを表示するadapter.
    /// </summary>
    public class OptionAdapter : BaseAdaper
    {
        // IOptionのリスト
        private IList<IOption> optionList;

        public OptionAdapter()
        {
        }

        public override int Count
        {
            get
            {
                // Until SetOptionList is called there is no list, so the adapter reports zero
                // items.
                if (optionList == null) return 0;
                return optionList.Count;
            }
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
            Control ctrl = convertControl;

            // A null list or a position past the end yields null rather than a control.
            if ((optionList == null) || (position >= optionList.Count)) return null;
            var item = optionList[position];

            // controlを選択する
            if (item is OptionCombo || item is OptionIntCombo)
            {
                // The test uses is, so the OptionRadio and OptionIntRadio subclasses also get a
                // ComboControl.
                var combo = CreateControl<ComboControl>(ctrl);
                combo.Option = item;
                combo.OptionLayout();
                ctrl = combo;
            }
            else if (item.GetType() == typeof(OptionName))
            {
                // The exact type test matters here: OptionFileName derives from OptionName, and a
                // looser test would send it to this branch instead of to FileNameControl.
                var text = CreateControl<NameControl>(ctrl);
                text.Option = item;
                ctrl = text;
            }
            else if (item.GetType() == typeof(OptionGroup))
            {
                OptionGroup group = (OptionGroup)item;

                // A fresh nested adapter is built on every call, and it holds the group's own
                // Items list rather than a separate list.
                var adapter = new OptionAdapter();
                adapter.SetOptionList(group.Items);

                var panel = CreateControl<GroupPanel>(ctrl);
                panel.Adapter = adapter;
                ctrl = panel;
            }
            else if (item.GetType() == typeof(OptionCheck))
            {
                var check = CreateControl<CheckBoxControl>(ctrl);
                check.Option = item;
                ctrl = check;
            }
            else if (item.GetType() == typeof(OptionFileName))
            {
                var file = CreateControl<FileNameControl>(ctrl);
                file.Option = item;
                ctrl = file;
            }
            else if (item is OptionInt)
            {
                var iCtrl = CreateControl<IntControl>(ctrl);
                iCtrl.Option = item;
                ctrl = iCtrl;
            }
            // controlカスタマイズタイプ
            else if (item is OptionCtl)
            {
                ctrl = (item as OptionCtl).Control.Create();
                IOptionControl optCtrl = ctrl as IOptionControl;
                if (optCtrl != null)
                {
                    optCtrl.Option = item;
                }
            }
            // If no branch matched, ctrl is still the passed convertControl, which is renamed and
            // returned as is.
            ctrl.Name = item.Key;
            return ctrl;
        }

        /// <summary>
        /// オプション設定リストを設定する.
        /// </summary>
        /// <param name="list"></param>
        public void SetOptionList(IList<IOption> list)
        {
            this.optionList = list;
            // The list is assigned first, so anything that reacts to the notification reads the
            // new Count.
            NotifyDataSetChanged();
        }

        /// <summary>
        /// controlを生成する.
        /// convertControlがnullもしくは型が違うなら、あたらしくcontrolを生成する.
        /// 合っていればそのまま使う
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private T CreateControl<T>(object ctrl) where T : new()
        {
            // Only an exact type match is reused; a subclass of T or a null control leads to a new
            // instance.
            if ((ctrl != null) && (ctrl.GetType() == typeof(T)))
            {
                return (T)ctrl;
            }
            // 生成する
            else
            {
                return new T();
            }
        }
    }
}
