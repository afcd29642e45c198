/*
 * Holds one game's classification result: opening names as plain strings, and strategy and castle
 * names as lists for the game and for each side. The lists exist from construction and have
 * getter-only properties, so callers fill them with Add rather than assign them.
 */
using System.Collections.Generic;

namespace Classify
{
    public class ClassificationData
    {
        public string Opening { get; set; }
        public string BlackOpening { get; set; }
        public string WhiteOpening { get; set; }
        public List<string> Strategy { get { return strategy; } }
        public List<string> BlackStrategy { get { return blackStrategy; } }
        public List<string> BlackCastle { get { return blackCastle; } }

        public List<string> WhiteStrategy { get { return whiteStrategy; } }
        public List<string> WhiteCastle { get { return whiteCastle; } }

        private List<string> strategy = new List<string>(),
            blackStrategy = new List<string>(),
            whiteStrategy = new List<string>(),
            blackCastle = new List<string>(),
            whiteCastle = new List<string>();
    }
}
