/*
 * Holds one start-or-close-program step: its type, a program path, a list of combo-box choices,
 * and a millisecond value that defaults to 30.
 */
using System.Collections.ObjectModel;
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.MvvM.Model
{
    public class ExEStartOrCloseModels
    {
        
        public ObservableCollection<GlobalComboBox> ExEStartOrCloseObc { get; set; } = new ObservableCollection<GlobalComboBox>();

        public ExEStartOrCloseTypeEnum ExEStartOrCloseType { get; set; }

        public string ExEPath { get; set; }
        public int Ms { get; set; } = 30;
    } 
}
