/*
 * One open-web-page step: the URL and a millisecond value that defaults to 30.
 */
namespace MouseComboDevice360King.MvvM.Model
{
    public class OpenWEBModels
    {
        public OpenWEBModels()
        {

        }

        public string Url { get; set; }

        public int Ms { get; set; } = 30;
    }
}
