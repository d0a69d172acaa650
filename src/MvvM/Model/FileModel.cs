/*
 * Plain record that pairs an integer Id with a file's path and name.
 */
namespace MouseComboDevice360King.MvvM.Model
{
    public class FileModel
    {
        public int Id { get;  set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
    }
}
