/*
 * Maps each CmdNo to an action and an optional enabling check. Callers register commands with Add,
 * then ask IsEnable or call Execute. Execute runs the same check first, so an unregistered or
 * disabled command is silently skipped.
 */
using System.Collections.Generic;

namespace ShogiExplorer
{
    /// <summary>
    /// コマンド番号と処理の対応
    /// </summary>
    public class CommandMap
    {
        public delegate void OnExecute();

        public delegate bool IsEnableCallback();

        private readonly Dictionary<CmdNo, KeyValuePair<OnExecute, IsEnableCallback>> map = new Dictionary<CmdNo, KeyValuePair<OnExecute, IsEnableCallback>>();

        /// <summary>
        /// コマンドを登録する. A null isEnable means the command is always enabled.
        /// </summary>
        public void Add(CmdNo no, OnExecute execute, IsEnableCallback isEnable)
        {
            // Assigning through the indexer means registering the same number again replaces the
            // earlier pair instead of throwing.
            map[no] = new KeyValuePair<OnExecute, IsEnableCallback>(execute, isEnable);
        }

        /// <summary>
        /// 実行できるか(登録の無いコマンドは実行できない)
        /// </summary>
        public bool IsEnable(CmdNo no)
        {
            KeyValuePair<OnExecute, IsEnableCallback> cmd;
            if (!map.TryGetValue(no, out cmd))
            {
                return false;
            }
            // Value holds the enabling check, which is called on every query, so its answer can
            // change from one call to the next.
            return cmd.Value == null || cmd.Value();
        }

        /// <summary>
        /// 実行できるときだけ実行する
        /// </summary>
        public void Execute(CmdNo no)
        {
            if (IsEnable(no))
            {
                // The key is looked up again here; IsEnable has just returned true, so it is known
                // to exist.
                map[no].Key();
            }
        }
    }
}
