namespace MouseComboDevice360King
{
    /// <summary>
    /// 下拉框选项
    /// </summary>
    public class GlobalComboBox
    {
        public GlobalComboBox(int id, string text, string note)
        {
            this.Id = id;
            this.Text = text;
            this.Note = note;
        }

        public int Id { get; set; }
        public string Text { get; set; }
        public string Note { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
