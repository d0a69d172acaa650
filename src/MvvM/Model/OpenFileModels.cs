/*
 * One open-file step: the file path and a millisecond value that defaults to 30.
 */
namespace MouseComboDevice360King.MvvM.Model
{
    public class OpenFileModels
    {
        public OpenFileModels()
        {

        }
        public string FilePath { get; set; }
        public int Ms { get; set; } = 30;
    }
}
