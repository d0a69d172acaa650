/*
 * Describes one keyboard step of a macro: a key code, a MouseButtonClickMovementEnum kind, flags
 * for which left or right Ctrl, Shift, Alt and Win modifiers go with it, and a millisecond value.
 */
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.MvvM.Model
{
    public class KeyBoardClickModels
    {
        public KeyBoardClickModels()
        {
        }

        /// <summary>
        /// Sets every property in one call. Unlike the parameterless constructor, Ms comes from the
        /// argument, so passing 0 replaces the default of 30.
        /// </summary>
        public KeyBoardClickModels(int keyCode, MouseButtonClickMovementEnum movementEnumType, bool isLeftCtrl, bool isRightCtrl, bool isLeftShift, bool isRightShift, bool isLeftAlt, bool isRightAlt, bool isLeftWin, bool isRightWin, int ms)
        {
            this.KeyCode = keyCode;
            this.MovementEnumType = movementEnumType;
            this.IsLeftCtrl = isLeftCtrl;
            this.IsRightCtrl = isRightCtrl;
            this.IsLeftShift = isLeftShift;
            this.IsRightShift = isRightShift;
            this.IsLeftAlt = isLeftAlt;
            this.IsRightAlt = isRightAlt;
            this.IsLeftWin = isLeftWin;
            this.IsRightWin = isRightWin;
            this.Ms = ms;
        }

        public int KeyCode { get; set; }
        public MouseButtonClickMovementEnum MovementEnumType { get; set; }
        
        public bool IsLeftCtrl { get; set; }
        public bool IsRightCtrl { get; set; }
        public bool IsLeftShift { get; set; }
        public bool IsRightShift { get; set; }
        public bool IsLeftAlt { get; set; }
        public bool IsRightAlt { get; set; }
        public bool IsLeftWin { get; set; }
        public bool IsRightWin { get; set; }
        /// <summary>
        /// Stays 30 unless it is set afterwards or passed to the full constructor.
        /// </summary>
        public int Ms { get; set; } = 30;
    }
}
