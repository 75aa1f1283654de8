/*
 * Plain data holder for one word's statistics, with no logic: word, impression, click and
 * competition, the last three as integers, plus ctr, cvr and avgPrice kept as strings, so parsing
 * or formatting them is left to callers.
 */
namespace SelectWordsFromTrain
{
    public class Item
    {
        #region 构造函数
        public Item()
        {

        }
        #endregion

        #region 属性
        public string word
        {
            get;
            set;
        }

        public int impression
        {
            get;
            set;
        }

        public int click
        {
            get;
            set;
        }

        public string ctr
        {
            get;
            set;
        }

        public string cvr
        {
            get;
            set;
        }

        public string avgPrice
        {
            get;
            set;
        }

        public int competition
        {
            get;
            set;
        }
        #endregion
    }
}
