using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Google2u
{
    /// <summary>
    /// A sheet of text rows keyed by the table's rowIds. Only English ships: every language index
    /// reads the English text. A row without its own text reads as its id in words
    /// ("ClaimNow" gives "Claim Now").
    /// </summary>
    public abstract class Google2uTable<TId> where TId : struct, Enum
    {
        private readonly Dictionary<TId, Google2uRow> rows = new Dictionary<TId, Google2uRow> ();

        protected Google2uTable (Dictionary<TId, string> texts)
        {
            foreach (TId id in Enum.GetValues (typeof (TId))) {
                string text;
                if (!texts.TryGetValue (id, out text))
                    text = Regex.Replace (id.ToString ().Replace ('_', ' '), "(?<=[a-z])(?=[A-Z0-9])", " ");
                rows[id] = new Google2uRow (text);
            }
        }

        public Google2uRow GetRow (TId id)
        {
            return rows[id];
        }
    }

    public class Google2uRow
    {
        private readonly string english;

        public Google2uRow (string text)
        {
            english = text;
        }

        /// <summary>
        /// The text in the language of that index (see Language); English for all.
        /// </summary>
        public string GetStringDataByIndex (int index)
        {
            return english;
        }
    }
}
