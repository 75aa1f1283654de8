namespace SelectWordsFromTrain
{
    public class Item
    {
        #region 构造函数
        public Item()
        {

        }
        #endregion

        #region 变量
        string _word = string.Empty;
        int _impression = 0;
        int _click = 0;
        string _ctr = string.Empty;
        string _cvr = string.Empty;
        string _avgPrice = string.Empty;
        int _competition = 0;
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
