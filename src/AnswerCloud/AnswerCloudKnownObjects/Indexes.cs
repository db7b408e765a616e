/*
 * Holds a case-insensitive map from word to category, read from the text file named by the
 * IndexDataFile setting. Init must run before GetCategory can find anything, and GetCategory
 * returns null for any word that is not in the map.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace AnswerCloudKnownObjects.SearchIndex
{
    public static class Indexes
    {
        private static Dictionary<string, string> categoryByWord = new Dictionary<string, string>();

        /// <summary>
        /// Builds the word → category index from the data file: one category a line, "category: word word ...".
        /// </summary>
        public static void Init()
        {
            // The new map is built separately and assigned only at the end, so lookups see either
            // the old map or the complete new one.
            var index = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["IndexDataFile"]);
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split(':');
                foreach (var word in parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // A word that appears on two lines gets the category from the later line, and
                    // "SNOW" and "snow" are the same key.
                    index[word] = parts[0].Trim();
                }
            }
            categoryByWord = index;
        }

        public static string GetCategory(string word)
        {
            string category;
            return categoryByWord.TryGetValue(word, out category) ? category : null;
        }
    }
}
