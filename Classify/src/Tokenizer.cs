/*
 * Splits text on spaces, carriage returns and line feeds, reading forward with one cursor shared
 * by Token, TokenPosition and Last. Token first hands back a string stored by Push, so a caller
 * can peek at a token and return it. TokenPosition stops the cursor at the word moves so the next
 * Token yields it. ParseNum separately reads a signed integer with an optional K or M multiplier.
 */
using System;

namespace Classify
{
    /// <summary>
    /// 文字列トークン化のクラス
    /// </summary>
    class Tokenizer
    {
        private int index;
        private string str;
        private string temp;

        public Tokenizer(string str)
        {
            this.str = str;
            index = 0;
            temp = null;
        }

        /// <summary>
        /// 数字表現の文字列を数値化する。
        /// 123K4Mみたいな感じになる。
        /// cntは変換した長さの候補が帰ってくる。
        /// cnt=str.Lengthの場合は全部使われて無い可能性あり。
        /// </summary>
        public static long ParseNum(string str, out int cnt)
        {
            long val = 0;

            int i = 0;
            bool minus = false;
            if (str.Length >= 1 && str[0] == '-')
            {
                minus = true;
                i++;
            }

            while (i < str.Length)
            {
                var ch = str[i];
                if (ch >= '0' && ch <= '9')
                {
                    val *= 10;
                    val += ch - '0';
                    i++;
                }
                else if (ch == 'K' || ch == 'k')
                {
                    // A K or M suffix scales the digits read so far and ends the scan without
                    // counting the letter, so "12K" gives 12000 and "3M" gives 3000000.
                    val *= 1000;
                    break;
                }
                else if (ch == 'M' || ch == 'm')
                {
                    val *= 1000;
                    val *= 1000;
                    break;
                }
                else
                {
                    break;
                }
            }

            // cnt is where scanning stopped, sign included: "-12K" gives cnt 3 and -12000, "abc"
            // gives cnt 0 and value 0.
            cnt = i;
            if (minus)
            {
                val = -val;
            }

            return val;
        }

        public static long ParseNum(string str)
        {
            int cnt;
            return ParseNum(str, out cnt);
        }

        public static bool IsSeparator(char ch)
        {
            // Tabs are not separators, so a tab stays inside a token.
            return ch == ' ' || ch == '\n' || ch == '\r';
        }

        /// <summary>
        /// 空白を区切りとして文字列を分割して　戻す。
        /// </summary>
        public string Token()
        {
            if (temp != null)
            {
                var pushed = temp;
                temp = null;
                return pushed;
            }

            string ret = string.Empty;
            int start = -1;
            while (index < str.Length)
            {
                if (!IsSeparator(str[index]))
                {
                    // 区切り文字以外
                    if (start == -1)
                    {
                        start = index;
                    }
                }
                else if (IsSeparator(str[index]) && start != -1)
                {
                    // The ending separator is not consumed; the next call steps over it as leading
                    // space.
                    break;
                }
                index++;
            }

            if (start != -1)
            {
                ret = str.Substring(start, index - start);
            }

            // Returns empty when only separators remain, which ReadNotation treats as the end of
            // the move list.
            return ret;
        }

        /// <summary>
        /// sfenのposition用のトークン。
        /// 残り全部か、movesの前まで
        /// </summary>
        public string TokenPosition()
        {
            // 先頭を読み飛ばす
            while (index < str.Length)
            {
                if (!IsSeparator(str[index]))
                {
                    break;
                }
                index++;
            }

            string ret;
            if (index >= str.Length)
            {
                ret = string.Empty;
            }
            else
            {
                var mindex = str.IndexOf("moves", index);
                // IndexOf answers -1 when moves is absent, so the whole rest is returned and the
                // cursor goes to the end; text taken before moves keeps its trailing space.
                if (mindex <= index)
                {
                    ret = str.Substring(index, str.Length - index);
                    index = str.Length;
                }
                else
                {
                    ret = str.Substring(index, mindex - index);
                    index = mindex;
                }
            }

            return ret;
        }

        /// <summary>
        /// 残りを返す。
        /// </summary>
        public string Last()
        {
            string ret = string.Empty;
            // Skips one character past the cursor, the separator Token leaves it on; a pushed
            // token is not included.
            if (index + 1 < str.Length)
            {
                ret = str.Substring(index + 1, str.Length - index - 1);
            }

            return ret;
        }

        public void Push(string str)
        {
            // Only one token is held; a second Push replaces the first.
            temp = str;
        }
    }
}
