namespace CyriNiaReportClient.Info
{
    /// <summary>
    /// 表示設定のグリッド列情報
    /// </summary>
    public class GridTable
    {
        /// <summary>
        /// インスタンスを生成
        /// </summary>
        /// <param name="Index">表示順</param>
        /// <param name="Tag">業務フラグ(列名)</param>
        /// <param name="Name">列の表示名</param>
        public GridTable(int Index, string Tag, string Name)
        {
            this.Index = Index;
            this.Tag = Tag;
            this.Name = Name;
        }

        /// <summary>
        /// 表示順
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 業務フラグ(列名)
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// 列の表示名
        /// </summary>
        public string Name { get; set; }
    }
}
