/*
 * Finds how far into a USI move list the game first reaches a target position. Search builds the
 * targets from param.Sfen plus flipped copies, replays the USI moves on a separate Position, and
 * tests each state with Match or MatchOr as param.SearchCond chooses. It returns the count of
 * moves played at the first match, 0 when the start already matches, and -1 otherwise.
 */
using System;
using System.Collections.Generic;

namespace Classify
{
    class UsiPositionSearch : UsiNotation
    {
        /// <summary>
        /// With both flip flags set there are four targets: original, vertical, horizontal, and
        /// both flips.
        /// </summary>
        public static int Search(string usi, PositionSearchParam param)
        {
            List<Position> posList = new List<Position>();
            Position pos0 = new Position();
            ReadPosition(pos0, param.Sfen, 0);
            posList.Add(pos0);
            if (param.FlipVertical)
            {
                Position posAdd = new Position(pos0);
                posAdd.FlipVertical();
                posList.Add(posAdd);
            }
            if (param.FlipHolizontal)
            {
                Position posAdd = new Position(pos0);
                posAdd.FlipHorizontal();
                posList.Add(posAdd);
            }
            if (param.FlipVertical && param.FlipHolizontal)
            {
                Position posAdd = new Position(pos0);
                posAdd.FlipVertical();
                posAdd.FlipHorizontal();
                posList.Add(posAdd);
            }

            Tokenizer tokenizer = new Tokenizer(usi);
            Position position = new Position();

            string itemToken = tokenizer.Token();
            // The leading position keyword is optional, so bare startpos or sfen strings parse
            // too.
            if (itemToken == "position")
            {
                itemToken = tokenizer.Token();
            }
            // startpos leaves the newly constructed Position as it is.
            if (itemToken == "startpos")
            {
                ; // none.
            }
            else if (itemToken == "sfen")
            {
                ReadPosition(position, tokenizer.TokenPosition(), 0);
                position.InitializeSate();
            }
            else if (itemToken == "moves")
            {
                // A string starting with moves pushes the token back so the moves section below
                // still reads it.
                tokenizer.Push(itemToken);
            }
            MatchFunc matchFunc;
            if (param.SearchCond == PositionSearchCond.Or)
            {
                matchFunc = MatchOr;
            }
            else
            {
                matchFunc = Match;
            }
            if (matchFunc(posList, position, param.IgnoreTurn))
            {
                return 0;
            }

            itemToken = tokenizer.Token();
            if (itemToken == "moves")
            {
                int moveNum = 0;
                // Stops at the end of the string, after MaxNum moves, or at the first move that
                // fails to parse; with MaxNum 3 at most moves 1 to 3 are tested, and a stop
                // without a match returns -1.
                while ((itemToken = tokenizer.Token()) != string.Empty && moveNum < param.MaxNum)
                {
                    Move move = ParseMove(position, itemToken);
                    if (move.MoveFlag == MoveFlag.None || !move.IsMove())
                    {
                        break;
                    }
                    position.DoMove(move);
                    ++moveNum;
                    if (matchFunc(posList, position, param.IgnoreTurn))
                    {
                        return moveNum;
                    }
                }
            }
            return -1;
        }

        static bool Match(List<Position> posList, Position pos, bool ignoreTurn)
        {
            foreach (Position pos0 in posList)
            {
                if (pos.Equals(pos0, ignoreTurn))
                {
                    return true;
                }
            }
            return false;
        }
        static bool MatchOr(List<Position> posList, Position pos, bool ignoreTurn)
        {
            foreach (Position pos0 in posList)
            {
                if (pos.MatchOr(pos0, ignoreTurn))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
