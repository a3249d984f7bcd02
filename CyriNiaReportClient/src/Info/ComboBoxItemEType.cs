namespace CyriNiaReportClient.Info
{
    /// <summary>
    /// コンボボックスの項目(表示文字列と値)
    /// </summary>
    public class ComboBoxItemEType
    {
        /// <summary>
        /// インスタンスを生成
        /// </summary>
        /// <param name="index">番号</param>
        /// <param name="text">表示文字列</param>
        /// <param name="value">値</param>
        public ComboBoxItemEType(int index, string text, string value)
        {
            this.Index = index;
            this.Text = text;
            this.Value = value;
        }

        /// <summary>
        /// 番号
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// 表示文字列
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// 値
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// コンボボックスには表示文字列を出す
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
