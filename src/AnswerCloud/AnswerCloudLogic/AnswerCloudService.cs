using System.Linq;
using System.Text.RegularExpressions;
using AnswerCloudKnownObjects.enums;
using AnswerCloudKnownObjects.SearchIndex;

namespace AnswerCloudLogic
{
    public static class AnswerCloudService
    {
        /// <summary>
        /// Classifier: the category that holds the most of the text's words; null when no word is known.
        /// </summary>
        public static string GetServiceData(RequestType requestType, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            // \w+ splits on punctuation and spaces, so "Rain and wind, then SNOW" gives five
            // words. OrderByDescending is stable, so on a tie the category met first wins. Returns
            // null until Indexes.Init has run.
            return Regex.Matches(data, @"\w+").Cast<Match>()
                .Select(word => Indexes.GetCategory(word.Value))
                .Where(category => category != null)
                .GroupBy(category => category)
                .OrderByDescending(group => group.Count())
                .Select(group => group.Key)
                .FirstOrDefault();
        }
    }
}
